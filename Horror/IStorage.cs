/*
 * Loads and saves raw bytes by file path.
 */
namespace Horror
{
    public interface IStorage
    {
        byte[] Load(string filepath);

        void Save(string filepath, byte[] data);
    }
}
