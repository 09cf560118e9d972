// Stand-in for TextMesh Pro's controls (TMP_InputField, TMP_Dropdown): the same rules as Unity's UI controls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        string m_Text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public string text
        {
            get => m_Text;
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(m_Text); }
        }

        // Gives the field the focus: it becomes the EventSystem's selected object.
        public void ActivateInputField() => EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        int m_Value;
        public TMP_Text captionText;            // the label showing the chosen option
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; } = new List<OptionData>();

        // As in Unity: ignored while there are no options, clamped to the options, fires only on change.
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Math.Max(0, Math.Min(value, options.Count - 1));
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }

        public void AddOptions(List<string> options)
        {
            foreach (var o in options) this.options.Add(new OptionData(o));
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText) captionText.text = options.Count > 0 ? options[Math.Min(m_Value, options.Count - 1)].text ?? "" : "";
        }
    }
}
