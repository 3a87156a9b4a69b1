/*
 * Reads and writes raw byte files under Unity's persistent data folder, treating each filepath as
 * relative to it. Failures are logged as warnings instead of thrown. On failure Load returns an
 * empty array and Save does nothing further, so callers cannot tell a missing file from an empty
 * one.
 */
using System;
using System.IO;
using UnityEngine;

namespace Horror
{
	public class PersistentStorage : IStorage
	{
		public byte[] Load(string filepath)
		{
            var path = BuildFilepath(filepath);

            try
            {
                var bytes = File.ReadAllBytes(path);

                Debug.LogFormat("File was loaded from: {0}", path);

                return bytes;
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);

                return new byte[0];
            }
		}

		public void Save(string filepath, byte[] data)
		{
            var path = BuildFilepath(filepath);

            try
            {
                // WriteAllBytes does not create folders, so any missing directories in a nested
                // relative path such as saves/slot1.dat are made first.
                CreateDirectories(path);
                File.WriteAllBytes(path, data);

                Debug.LogFormat("File was saved as: {0}", path);
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
            }
		}

        private static string BuildFilepath(string filepath)
        {
            // If filepath is itself absolute, Path.Combine returns it unchanged and the persistent
            // folder is not used.
            return Path.Combine(Application.persistentDataPath, filepath);
        }

        private static void CreateDirectories(string path)
        {
            path = Path.GetDirectoryName(path);
            Directory.CreateDirectory(path);
        }
	}
}
