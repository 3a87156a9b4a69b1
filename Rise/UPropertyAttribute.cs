/*
 * Property counterpart of the field attribute: the target is cast to PropertyInfo, so a
 * non-property target throws InvalidCastException at the cast, and SetProperty writes through the
 * property's setter.
 */
using System.Reflection;

namespace Rise
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public abstract class UPropertyAttribute : UAttribute
    {
        public abstract void Execute(UBehaviour behaviour, PropertyInfo property);
        public override void Execute(UBehaviour behaviour, object target) => Execute(behaviour, (PropertyInfo)target);
        protected void SetProperty(UBehaviour behaviour, PropertyInfo property, object value) => property.SetValue(behaviour, value, SetterInvokeBindingFlags, null, null, null);
    }
}
