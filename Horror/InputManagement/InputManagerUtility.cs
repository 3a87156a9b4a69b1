/*
 * Builds the names used to register and look up enum actions: the prefix plus the value's
 * ToString, so Crouch becomes "in_Crouch".
 */
namespace Horror.InputManagement
{
    public class InputManagerUtility
    {
        public const string InputActionPrefix = "in_";

        private InputManagerUtility()
        {
        }

        public static string GetActionName<TAction>(TAction action)
        {
            return string.Format("{0}{1}", InputActionPrefix, action.ToString());
        }
    }
}
