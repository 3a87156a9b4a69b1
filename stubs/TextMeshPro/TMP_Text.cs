// Stand-in for TMPro (TextMesh Pro package, not available here): text components that keep their text, colour and size.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        public float fontSize
        {
            get => m_fontSize;
            set => m_fontSize = value;
        }

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
