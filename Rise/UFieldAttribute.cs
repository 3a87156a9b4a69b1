/*
 * Attribute base for fields only: the general Execute casts its target to FieldInfo and passes it
 * to the typed overload, and SetField writes a value into the behaviour's field.
 */
using System.Reflection;

namespace Rise
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public abstract class UFieldAttribute : UAttribute
    {
        public abstract void Execute(UBehaviour behaviour, FieldInfo field);
        public override void Execute(UBehaviour behaviour, object target) => Execute(behaviour, (FieldInfo)target);
        protected void SetField(UBehaviour behaviour, FieldInfo field, object value) => field.SetValue(behaviour, value, SetterInvokeBindingFlags, null, null);
    }
}
