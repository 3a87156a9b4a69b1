/*
 * Base for components that show a note. Draw stores the note, shows the container, optionally sets
 * the animator flag, lets the subclass fill the view and then runs the open hook, which enables
 * the cursor. Close undoes this and runs the close hook. Each drawer registers itself in a static
 * table under its concrete type so that FindDrawer can locate one for a note type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Horror.NoteSystem
{
	[SerializeField]
	public abstract class NoteDrawer<TNote> : MonoBehaviour where TNote : INote
	{
		public const string DrawAnimatorPropertyName = "Enabled";

		protected TNote ActiveNote { get; private set; }

		[SerializeField]
		public RectTransform container;
		[SerializeField]
		public Animator animator;
		[SerializeField]
		public bool useAnimator = false;

		/// <summary>
		/// A static field of a generic class is separate for each TNote, so every note type has its
		/// own table.
		/// </summary>
		private static Dictionary<Type, UnityEngine.Object> m_AllDrawers = new Dictionary<Type, UnityEngine.Object>();

		protected virtual void Awake()
		{
			DisableContainer();
			// Add throws if a second drawer of the same concrete type wakes while the first one is
			// still registered.
			m_AllDrawers.Add(GetType(), this);
		}

		protected virtual void OnEnable()
		{

		}

		protected virtual void OnDestroy()
		{
			var pair = m_AllDrawers.First((KeyValuePair<Type, UnityEngine.Object> kvp) => kvp.Value == this);
			m_AllDrawers.Remove(pair.Key);
		}

		protected abstract void DrawCore(TNote note);

		public static NoteDrawer<TNote> FindDrawer()
		{
			Type gType = typeof(NoteDrawer<TNote>);
			// Returns the last registered drawer derived from NoteDrawer<TNote>. When none is
			// registered, the default pair's value is null, so the result is null.
			var lastPair = m_AllDrawers.LastOrDefault((KeyValuePair<Type, UnityEngine.Object> kvp) => gType.IsAssignableFrom(kvp.Key));

			return lastPair.Value as NoteDrawer<TNote>;
		}

		public void Draw(TNote note)
		{
			ActiveNote = note;
			EnableContainer();
			if (useAnimator)
			{
				animator.SetBool(DrawAnimatorPropertyName, true);
			}

			DrawCore(note);
			OnOpen();
		}

		public void Close()
		{
			// With the animator, the container stays active and hiding is left to the animation.
			if (useAnimator)
			{
				animator.SetBool(DrawAnimatorPropertyName, false);
			}
			else
			{
				DisableContainer();
			}

			OnClose();
		}

		protected virtual void OnOpen()
		{
			GameCommands.Instance.EnableCursor();
		}

		protected virtual void OnClose()
		{
			GameCommands.Instance.DisableCursor();
		}

		protected void DisableContainer()
		{
			container.gameObject.SetActive(false);
		}

		protected void EnableContainer()
		{
			container.gameObject.SetActive(true);
		}
	}
}
