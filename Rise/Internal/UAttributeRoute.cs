/*
 * Pairs a type with its attribute-marked members; both are set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Rise.Internal
{
    internal class UAttributeRoute : IUAttributeRoute
    {
        public Type ClassType { get; }
        public UMemberInfo[] Members { get; }

        public UAttributeRoute(Type classType, UMemberInfo[] members)
        {
            ClassType = classType;
            Members = members;
        }
    }
}
