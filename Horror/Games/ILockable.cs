/*
 * Something that can be locked and unlocked and reports whether it is locked.
 */
namespace Horror.Games
{
    public interface ILockable
    {
        bool IsLocked { get; }

        void Lock();

        void Unlock();
    }
}
