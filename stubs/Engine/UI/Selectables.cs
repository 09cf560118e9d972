// Stand-in for Unity's UI controls (UnityEngine.UI: Selectable, Button, Toggle, Slider, Dropdown, InputField).
// As in Unity, setting a value from code fires onValueChanged when the value changes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(m_IsOn); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float m_MinValue, m_MaxValue = 1f, m_Value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        // A new bound clamps the value again, which fires onValueChanged if the value moves.
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public virtual float value { get => m_Value; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    // What Dropdown and TMP_Dropdown share (two classes in Unity, one body in this stand-in). What a dropdown shows is
    // read from its value (StandInUI.Shown): there is no label to refresh.
    public abstract class DropdownCore : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        int m_Value;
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
                onValueChanged.Invoke(m_Value);
            }
        }

        // The chosen option's text ("" without options).
        internal string Chosen => options.Count > 0 ? options[Math.Min(m_Value, options.Count - 1)].text ?? "" : "";

        public void ClearOptions() { options.Clear(); m_Value = 0; }

        public void AddOptions(List<string> options) { foreach (var o in options) this.options.Add(new OptionData(o)); }

        public void RefreshShownValue() { }
    }

    public class Dropdown : DropdownCore { }

    // What InputField and TMP_InputField share (two classes in Unity, one body in this stand-in).
    public abstract class InputFieldCore : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnChangeEvent onEndEdit { get; set; } = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(m_Text); }
        }
    }

    public class InputField : InputFieldCore { }
}
