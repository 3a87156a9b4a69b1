/*
 * A marker interface for the items an IBag can hold.
 */
namespace Horror.Collections.Baggage
{
    public interface IBagItem
    {
    }
}
