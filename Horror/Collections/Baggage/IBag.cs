/*
 * A counted collection of bag items with add, remove by index, and a contains check.
 */
namespace Horror.Collections.Baggage
{
    public interface IBag<T> where T : IBagItem
    {
        int Count { get; }

        bool Add(T item);

        bool Remove(int index);

        bool Contains(T item);
    }
}
