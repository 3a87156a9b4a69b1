/*
 * Base for trigger reactions. Colliders on layers in the mask are tracked as entries in arrival
 * order, and the first live entry becomes the caller. Every frame, the subclass's OnReact receives
 * one shared event data object naming that caller. When no live entry is left after there was a
 * caller, OnFinish runs once. React lets other code fire a single reaction with any collider.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Horror.Reactions
{
	[System.Serializable]
	[RequireComponent(typeof(Collider))]
	public abstract class ReactionBehaviour : MonoBehaviour, IReaction
	{
		[SerializeField] 
		public LayerMask layerMask;

		protected Collider Collider { get; private set; }

		private Collider m_ReactionCaller;
		private List<Collider> m_Entries = new List<Collider>();
		/// <summary>
		/// One instance is reused for every call and only Sender changes, so a kept reference later
		/// names newer senders.
		/// </summary>
		private ReactionEventData m_EventData;

		public void React(Collider from)
		{
			CallReaction(from);
		}

		protected abstract void OnReact(IReactionEventData eventData);

		protected abstract void OnFinish();

		protected virtual void Awake()
		{
			m_EventData = new ReactionEventData(this);
			Collider = GetComponent<Collider>();
		}

		/// <summary>
		/// The "is object" test checks the raw reference, while Unity's == also treats destroyed
		/// objects as null, so together they detect a destroyed caller.
		/// </summary>
		protected virtual void Update()
		{
			// A tracked collider destroyed inside the trigger sends no exit, so the next live entry
			// takes over, or the reaction finishes.
			if (m_ReactionCaller is object && m_ReactionCaller == null)
			{
				UpdateEntry();
			}

			if(m_ReactionCaller == null)
			{
				return;
			}

			CallReaction(m_ReactionCaller);
		}

		protected virtual void OnTriggerEnter(Collider collider)
		{
			if(!IsValidLayer(collider.gameObject.layer))
			{
				return;
			}

			// A collider that enters twice is listed twice, and one exit removes only one copy.
			m_Entries.Add(collider);
			UpdateEntry();
		}

		protected virtual void OnTriggerExit(Collider collider)
		{
			// Exit is not layer-checked; removing a collider that was never added changes nothing.
			m_Entries.Remove(collider);
			UpdateEntry();
		}

		protected void UpdateEntry()
		{
			Collider oldCaller = m_ReactionCaller;
			m_ReactionCaller = m_Entries.FirstOrDefault((Collider e) => e != null);
			// OnFinish runs only on the change from some caller, destroyed or not, to none.
			if (m_ReactionCaller == null && oldCaller is object)
			{
				OnFinish();
			}
		}

		private void CallReaction(Collider from)
		{
			m_EventData.Sender = from;
			OnReact(m_EventData);
		}

		private bool IsValidLayer(int layer)
		{
			// Layer 8, for example, tests bit value 256 of the mask.
			return (layerMask & (1 << layer)) != 0;
		}
	}

	public class ReactionEventData : IReactionEventData
	{
		public Collider Sender { get; set; }
		public ReactionBehaviour Receiver { get; private set; }
		public float Distance
		{
			get
			{
				// Reads Sender's transform, so it needs a sender that is set and still alive.
				return Vector3.Distance(Sender.transform.position, Receiver.transform.position);
			}
		}

		public ReactionEventData(ReactionBehaviour receiver)
		{
			Receiver = receiver;
		}
	}
}
