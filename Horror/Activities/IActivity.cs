/*
 * A contract for something that can be shown and hidden.
 */
namespace Horror.Activities
{
    public interface IActivity
    {
        void Show();

        void Hide();
    }
}
