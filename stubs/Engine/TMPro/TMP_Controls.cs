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

    public class TMP_Dropdown : DropdownCore
    {
        public TMP_Text captionText;            // the label showing the chosen option
        protected override void ShowCaption(string text) { if (captionText) captionText.text = text; }
    }
}
