/*
 * A readable note with a title and body text.
 */
namespace Horror.NoteSystem
{
    public interface INote
    {
        string Title { get; }

        string Text { get; }
    }
}
