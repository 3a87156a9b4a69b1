/*
 * Base for attributes that act on a UBehaviour member when that behaviour awakens. Subclasses
 * implement Execute for the member they receive, and the flags constant is shared by the field and
 * property setters.
 */
using System.Reflection;

namespace Rise
{
    /// <summary>
    /// Base abstract class for all attributes.
    /// </summary>
    public abstract class UAttribute : System.Attribute
    {
        public const BindingFlags SetterInvokeBindingFlags = BindingFlags.Instance
                                         | BindingFlags.NonPublic
                                         | BindingFlags.FlattenHierarchy
                                         | BindingFlags.InvokeMethod
                                         | BindingFlags.SetField
                                         | BindingFlags.SetProperty;

        public abstract void Execute(UBehaviour behaviour, object target);
    }
}
