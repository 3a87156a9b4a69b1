/*
 * Gives static access to one shared VirtualInput. The Resolve methods return the axis or button
 * already registered under a name, or create and register one. As a result, every control and
 * reader using the same name shares one object, and the generic overloads first turn an enum
 * action into its prefixed name.
 */
using System;
using UnityEngine;

using Horror.InputManagement.Controls;

namespace Horror.InputManagement
{
    public static class InputManager
    {
        /// <summary>
        /// Created once for the class and shared by every caller.
        /// </summary>
        static public VirtualInput Input { get; } = new VirtualInput();

        static public VirtualAxis ResolveAxis(string name)
        {
            // Get then register: a missing name is created once, and later calls find the
            // registered object.
            var axis = Input.GetAxisReference(name);
            if (axis == null)
            {
                axis = new VirtualAxis(name);
                Input.RegisterAxis(axis);
            }
            return axis;
        }

        static public VirtualAxis ResolveAxis<TAction>(TAction action) where TAction : struct, IConvertible
        {
            // An action value Jump is looked up as "in_Jump".
            return ResolveAxis(InputManagerUtility.GetActionName(action));
        }

        static public VirtualButton ResolveButton(string name)
        {
            var button = Input.GetButtonReference(name);
            if (button == null)
            {
                button = new VirtualButton(name);
                Input.RegisterButton(button);
            }
            return button;
        }

        static public VirtualButton ResolveButton<TAction>(TAction action) where TAction : struct, IConvertible
        {
            return ResolveButton(InputManagerUtility.GetActionName(action));
        }
    }
}
