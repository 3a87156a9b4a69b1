/*
 * A serializable settings type for a watcher that declares no fields.
 */
using System;

namespace Horror.AI
{
    [Serializable]
    public class WatcherSettings
    {
    }
}
