/*
 * Wraps another storage so the text it holds uses a chosen Encoding while callers work in UTF-8.
 * Save converts the caller's UTF-8 bytes to that encoding before writing. Load reads the stored
 * bytes and converts them back to UTF-8.
 */
using System.Text;

namespace Horror
{
    public class EncodableStorageComposition : ICompositableStorage
    {
        public EncodableStorageComposition(IStorage storage, Encoding encoding)
        {
            Encoding = encoding;
            Storage = storage;
        }

        public Encoding Encoding { get; private set; }

        public IStorage Storage { get; private set; }

        public byte[] Load(string filepath)
        {
            return Encoding.Convert(Encoding, Encoding.UTF8, Storage.Load(filepath));
        }

        public void Save(string filepath, byte[] data)
        {
            Storage.Save(filepath, Encoding.Convert(Encoding.UTF8, Encoding, data));
        }
    }
}
