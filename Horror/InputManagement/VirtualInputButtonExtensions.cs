/*
 * Enum-keyed wrappers over the string button queries. Each throws ArgumentNullException for a null
 * input; otherwise it maps the action to its "in_"-prefixed name and forwards to the string method
 * of the same name.
 */
using System;

namespace Horror.InputManagement
{
    public static class VirtualInputButtonExtensions
    {
        public static bool GetButtonDown<TAction>(this IVirtualInput input, TAction action) =>
            input == null ? throw new ArgumentNullException(nameof(input)) : input.GetButtonDown(InputManagerUtility.GetActionName(action));

        public static bool GetButtonUp<TAction>(this IVirtualInput input, TAction action) =>
            input == null ? throw new ArgumentNullException(nameof(input)) : input.GetButtonUp(InputManagerUtility.GetActionName(action));

        public static bool GetButton<TAction>(this IVirtualInput input, TAction action) =>
            input == null ? throw new ArgumentNullException(nameof(input)) : input.GetButton(InputManagerUtility.GetActionName(action));
    }
}
