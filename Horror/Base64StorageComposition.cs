/*
 * Wraps another storage so that bytes are kept as Base64 text. Save encodes the data to a Base64
 * string and writes its UTF-8 bytes. Load reverses both steps.
 */
using System;
using System.Text;

namespace Horror
{
	public class Base64StorageComposition : ICompositableStorage
	{
        public Base64StorageComposition(IStorage storage)
        {
            Storage = storage;
        }

        public IStorage Storage { get; private set; }

		public byte[] Load(string filepath)
		{
            var base64String = Encoding.UTF8.GetString(Storage.Load(filepath));

            // Convert.FromBase64String throws a FormatException when the stored text is not valid
            // Base64.
            return Convert.FromBase64String(base64String);
		}

		public void Save(string filepath, byte[] data)
		{
            var base64 = Encoding.UTF8.GetBytes(Convert.ToBase64String(data));

            Storage.Save(filepath, base64);
		}
	}
}
