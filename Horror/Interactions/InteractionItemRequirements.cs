/*
 * Data component naming the item an actor must hold to enter the InteractableGame on the same
 * GameObject.
 */
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions
{
	[System.Serializable]
	public class InteractionItemRequirements : MonoBehaviour
	{
		[SerializeField] private GameItemPointer m_ItemPointer;
		public GameItemPointer ItemPointer => m_ItemPointer;

		public GameItem GameItem => ItemPointer.Element;
	}
}
