/*
 * Lets callers read an axis by enum action, which is mapped to its "in_"-prefixed name before the
 * string lookup.
 */
using System;

namespace Horror.InputManagement
{
    public static class VirtualInputAxisExtensions
    {
        public static float GetAxis<TAction>(this IVirtualInput input, TAction action)
            where TAction : struct, IConvertible
            => input.GetAxis(InputManagerUtility.GetActionName(action));
    }
}
