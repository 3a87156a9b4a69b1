/*
 * Sets the marked property to the behaviour's own component of the property's type, via
 * GetComponent.
 */
using System.Reflection;

namespace Rise
{
    public class RequireAttribute : UPropertyAttribute
    {
        public override void Execute(UBehaviour behaviour, PropertyInfo property)
        {
            SetProperty(behaviour, property, behaviour.GetComponent(property.PropertyType));
        }
    }
}
