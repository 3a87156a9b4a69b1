/*
 * A storage that wraps another storage and exposes it as Storage.
 */
namespace Horror
{
    public interface ICompositableStorage : IStorage
    {
        IStorage Storage { get; }
    }
}
