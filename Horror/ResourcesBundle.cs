/*
 * Registry asset of scriptable objects. It is loaded from Resources on the first read of Bundle
 * and then cached. Find returns the first entry whose runtime type is exactly T.
 */
using System.Linq;
using UnityEngine;

namespace Horror
{
	[CreateAssetMenu(fileName = "ResourcesBundle", menuName = "Horror/Resources Bundle")]
	public class ResourcesBundle : ScriptableObject
	{
		private static ResourcesBundle m_Bundle = null;

		public static ResourcesBundle Bundle
		{
			get
			{
				if (m_Bundle == null)
				{
					m_Bundle = Resources.Load<ResourcesBundle>("Packages/ResourcesBundle");
				}

				return m_Bundle;
			}
		}

		[SerializeField]
		private ScriptableObject[] m_Resources = new ScriptableObject[0];

		public T Find<T>() where T : ScriptableObject
		{
			// Exact match only: an asset whose type derives from T is not found.
			ScriptableObject resource = m_Resources.FirstOrDefault((ScriptableObject res) => res.GetType() == typeof(T));

			return resource == null ? null : (resource as T);
		}
	}
}
