/*
 * Stores the player's Account as UTF-8 encoded XML under one fixed filename through an IStorage,
 * with overloads that default to GameVars.Storage. Save serializes the account through
 * SerializationContainer and writes the bytes, and Load reads those bytes back, parses them into a
 * container and applies it to the account.
 */
using System.Text;

using UnityEngine;
using UnityExtensions.Serialization;

namespace Horror
{
    public static class AccountExtensions
    {
        private const string AccountFilename = "account.save";

        public static void Save(this Account account, IStorage storage)
        {
            byte[] accountSave = Encoding.UTF8.GetBytes(SerializationContainer.Serialize(account).ToXml());
            storage.Save(AccountFilename, accountSave);
        }
        
        public static void Save(this Account account)
        {
            Save(account, GameVars.Storage);
        }

        public static void Load(this Account account, IStorage storage)
        {
            byte[] saveContent = storage.Load(AccountFilename);
            string xmlString = Encoding.UTF8.GetString(saveContent);
            SerializationContainer container = SerializationContainer.Deserialize(xmlString);
            // The existing object is filled in place rather than replaced, so references shared
            // elsewhere keep working.
            account.Deserialize(container);
        }

        public static void Load(this Account account)
        {
            Load(account, GameVars.Storage);
        }
    }
}
