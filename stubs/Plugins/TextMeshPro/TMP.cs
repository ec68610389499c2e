// Stand-in for TextMeshPro: texts and input fields behave like the engine's UI ones.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = string.Empty;
        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public float fontSize = 36;
        public bool enableAutoSizing, richText = true;
        public void SetText(string value) { text = value; }
        /// <summary>
        /// Sizes here are estimates: half the font size per character wide and one font size high,
        /// while TextMeshPro measures the laid-out glyphs.
        /// </summary>
        public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
        public float preferredHeight { get { return fontSize; } }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEngine.Events.UnityEvent<string> { }
        public class SubmitEvent : UnityEngine.Events.UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public TMP_Text textComponent;
        public int characterLimit;
        [SerializeField] string m_Text = string.Empty;
        public string text
        {
            get { return m_Text; }
            set { string v = value ?? string.Empty; if (v == m_Text) return; m_Text = v; onValueChanged.Invoke(v); }
        }
        public bool isFocused { get; private set; }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { if (isFocused) { isFocused = false; onEndEdit.Invoke(m_Text); } }
    }
}
