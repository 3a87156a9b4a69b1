/*
 * Keeps a static registry of live actors. Each instance adds itself in Awake and removes itself in
 * OnDestroy, and AllActors is a read-only view over that same list, so it reflects these changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using Horror.Traits;

namespace Horror.Actors
{
	[Serializable]
	[RequireComponent(typeof(CharacterController))]
	public abstract class Actor : MonoBehaviour
	{
		private CharacterController m_CharacterController;
		[SerializeField] public TeamID m_TeamID;

		public CharacterController CharacterController => this.ResolveComponent(ref m_CharacterController);

		public TeamID TeamID => m_TeamID;

		static List<Actor> m_Actors = new List<Actor>();
		public static ReadOnlyCollection<Actor> AllActors { get; } = m_Actors.AsReadOnly();

		public static Actor FindActor(Predicate<Actor> predicate)
		{
			return m_Actors.Find(predicate);
		}

		public static Actor FirstOrDefaultActor()
		{
			return m_Actors.FirstOrDefault();
		}

		/// <summary>
		/// Indexes the registry directly, so an index outside 0 to count minus one throws.
		/// </summary>
		public static Actor GetActor(int index)
		{
			return m_Actors[index];
		}

		protected virtual void Awake()
		{
			// add to the list of managed actors
			m_Actors.Add(this);
		}

		protected virtual void OnDestroy()
		{
			// remove from the list of managed actors
			m_Actors.Remove(this);
		}
	}
}
