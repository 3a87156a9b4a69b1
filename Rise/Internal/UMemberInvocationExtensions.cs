/*
 * Runs attributes against a behaviour: for each member, every attribute's Execute receives the
 * behaviour and the member's MemberInfo, in the order the member and attribute arrays hold them.
 */
using System.Collections.Generic;
using Rise;
namespace Rise.Internal
{
    internal static class UMemberInvocationExtensions
    {
        public static void ExecuteAll(this UMemberInfo member, Rise.UBehaviour behaviour)
        {
            foreach (var attribute in member.Attributes)
            {
                attribute.Execute(behaviour, member.Member);
            }
        }

        public static void ExecuteAll(this IEnumerable<UMemberInfo> members, Rise.UBehaviour behaviour)
        {
            foreach (var member in members)
            {
                member.ExecuteAll(behaviour);
            }
        }
    }
}
