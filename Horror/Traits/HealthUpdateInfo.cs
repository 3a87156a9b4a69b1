/*
 * Describes one health notification: which IHealth sent it and whether the sender labelled it an
 * increase or a decrease. The label comes from the method that changed health, not from comparing
 * old and new values.
 */
namespace Horror.Traits
{
    public struct HealthUpdateInfo
    {
        #region Fields

        public readonly IHealth Health;

        public readonly ChangeType Type;
        #endregion

        #region Constructor

        public HealthUpdateInfo(IHealth health, ChangeType type)
        {
            Health = health;
            Type = type;
        }
        #endregion

        #region Properties and enumerations

        public enum ChangeType
        {
            Decrease,
            Increase
        }
        #endregion
    }
}
