/*
 * Note content. A scene component exposes the title and text of the note resource it points to.
 * The resource element resolves both texts through the localization provider from one base key,
 * and also holds a background sprite and an audio pattern. The pointer and package classes close
 * the generic resource types over this element.
 */
using Horror.Data;
using UnityEngine;
using UnityExtensions.Localization;

namespace Horror.NoteSystem
{
	[System.Serializable]
	public class Note : MonoBehaviour, INote
	{
		[SerializeField]
		public NoteResourceElementPointer notePointer;

		public string Title
		{
			get
			{
				return notePointer.Element.Title;
			}
		}

		public string Text
		{
			get
			{
				return notePointer.Element.Text;
			}
		}
	}

	[System.Serializable]
	public class NoteResourceElement : ResourceElement, INote
	{
		[SerializeField]
		public string localizationKey;
		[SerializeField]
		private Sprite m_BackgroundImage;
		[SerializeField]
		public InteractionAudioPattern audioPattern;

		public Sprite BackgroundImage
		{
			get
			{
				return m_BackgroundImage;
			}
		}

		public string Title
		{
			get
			{
				// For a key "note_01", the lookups use "note_01_title" and "note_01_text".
				return LocalizationManager.LocalizationProvider.GetValue(localizationKey + "_title");
			}
		}
		public string Text
		{
			get
			{
				return LocalizationManager.LocalizationProvider.GetValue(localizationKey + "_text");
			}
		}

		public NoteResourceElement()
		{
		}

		public NoteResourceElement(string guid) : base(guid)
		{
		}
	}

	[System.Serializable]
	public class NoteResourceElementPointer : ResourceElementPointer<NoteResourcePackage, NoteResourceElement>
	{

	}

	[CreateAssetMenu(menuName = "Horror/Resources/Note resources", fileName = "NoteResources")]
	public class NoteResourcePackage : ResourcePackage<NoteResourcePackage, NoteResourceElement>
	{

	}
}
