/*
 * Holds one reflected member together with the UAttribute instances applied to it, which are read
 * from the member itself, inheritance included, unless they are passed in explicitly.
 */
using System.Linq;
using System.Reflection;

namespace Rise.Internal
{
    internal class UMemberInfo
    {
        public MemberInfo Member { get; }
        public UAttribute[] Attributes { get; }

        public UMemberInfo(MemberInfo member, params UAttribute[] attributes)
        {
            Member = member;
            Attributes = attributes;
        }

        public UMemberInfo(MemberInfo member) : this(member, member.GetCustomAttributes<UAttribute>(true).ToArray())
        {
        }
    }
}
