/*
 * Builds the route for one type by reflecting over its instance members, public and non-public,
 * and keeping those marked with a UAttribute subclass. Each kept member is wrapped in a
 * UMemberInfo holding its attributes, and members whose attribute list comes back empty are
 * dropped, so every returned entry has at least one attribute.
 */
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace Rise.Internal
{
    internal static class UAttributeMapperUtils
    {
        public static UAttributeRoute BuildRoute(System.Type classType)
        {
            List<UMemberInfo> members = new List<UMemberInfo>();
            // Public and non-public members, as the setters bind both.
            const BindingFlags rootFlags = (
                BindingFlags.Instance |
                BindingFlags.Public |
                BindingFlags.NonPublic |
                BindingFlags.SetField |
                BindingFlags.SetProperty
            );
            // Without DeclaredOnly this also returns inherited public and protected members, but
            // not private members declared on base classes.
            MemberInfo[] rootMembers = classType.GetMembers(rootFlags);
            System.Type baseAttributeType = typeof(UAttribute);
            UMemberInfo memberInfo = null;
            MemberInfo first = null;
            foreach (MemberInfo member in rootMembers)
            {
                if (!System.Attribute.IsDefined(member, baseAttributeType))
                    continue;
                // Looks the member up again by name on the declaring type, with the same flags;
                // overloads give the first match.
                first = member.DeclaringType.GetMember(member.Name, rootFlags).FirstOrDefault();
                if (first == null)
                    continue;
                memberInfo = new UMemberInfo(first);
                if (memberInfo.Attributes.Length == 0)
                    continue;
                members.Add(memberInfo);
            }
            // The route is keyed by classType, the type asked for, not by each member's declaring
            // type.
            return new UAttributeRoute(classType, members.ToArray());
        }
    }
}
