/*
 * Looks up cached members by the object's runtime type, not by the compile-time TBehaviour.
 */
using Rise;

namespace Rise.Internal
{
    internal static class UAttributeMapperExtensions
    {
        public static UMemberInfo[] GetMembers<TBehaviour>(this UAttributeMapper mapper, TBehaviour behaviour) => mapper.GetMembers(behaviour.GetType());
    }
}
