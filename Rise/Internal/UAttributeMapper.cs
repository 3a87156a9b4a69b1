/*
 * Caches, for each runtime type, the list of members that carry UAttribute-derived attributes.
 * Each list is built once through UAttributeMapperUtils.BuildRoute on first request and reused
 * afterwards, and the single shared mapper is created lazily on first access of Instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Rise.Internal
{
    internal interface IUAttributeRoute
    {
        Type ClassType { get; }
        UMemberInfo[] Members { get; }
    }

    internal sealed class UAttributeMapper
    {
        public static UAttributeMapper m_Instance;
        public static UAttributeMapper Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new UAttributeMapper();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Searched linearly by ClassType, so a lookup's cost grows with the number of distinct
        /// types seen.
        /// </summary>
        List<IUAttributeRoute> m_Routes = new List<IUAttributeRoute>();

        UAttributeMapper() { }

        public UMemberInfo[] GetMembers(Type classType)
        {
            IUAttributeRoute route = m_Routes.FirstOrDefault(r => r.ClassType == classType);
            if (route == null)
            {
                route = UAttributeMapperUtils.BuildRoute(classType);
                m_Routes.Add(route);
            }
            return route.Members;
        }
    }
}
