// Stand-in for what Unity's input module and the user's hands do to the UI: the player's hooks
// (`click`, `set`, `show`). Not a Unity type.
using System;
using System.Globalization;
using TMPro;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class StandInUI
    {
        // A pointer click at the object's position (the top-left corner of a text: on no link).
        public static GameObject Click(GameObject target)
        {
            Vector3 p = target.transform.position;
            return Click(target, new Vector2(p.x, p.y));
        }

        // A pointer click on target at a screen position, as Unity's input module gives it: the press selects the
        // nearest interactable Selectable up the hierarchy (else clears the selection); the click goes to the nearest
        // object up the hierarchy with an enabled IPointerClickHandler (a Button fires onClick, a Toggle flips).
        // Returns the object that took the click, or null (also for an inactive target, which is not on screen).
        // An exception in a handler is logged, as in Unity.
        public static GameObject Click(GameObject target, Vector2 position)
        {
            if (!target.activeInHierarchy) return null;
            EventSystem events = EventSystem.current;
            Selectable selectable = Nearest<Selectable>(target);
            events.SetSelectedGameObject(selectable != null && selectable.IsInteractable() ? selectable.gameObject : null);
            IPointerClickHandler handler = Nearest<IPointerClickHandler>(target);
            if (handler == null) return null;
            try { handler.OnPointerClick(new PointerEventData(events) { position = position }); }
            catch (Exception e) { Debug.LogException(e); }
            return ((Component)handler).gameObject;
        }

        // A screen position on the first character of a text's link, for clicking that link.
        public static Vector2 LinkPosition(TMP_Text text, int linkIndex)
        {
            TMP_TextInfo info = text.textInfo;
            info.CellOf(info.linkInfo[linkIndex].linkTextfirstCharacterIndex, out int line, out int column);
            Vector3 origin = text.transform.position;
            return new Vector2(origin.x + (column + 0.5f) * TMP_Text.CharWidth, origin.y - (line + 0.5f) * TMP_Text.LineHeight);
        }

        // What the object's control shows: an input field's text, a toggle's on/off, a slider's value, a dropdown's
        // chosen option, a text's text (raw, with its rich-text tags). Null when it carries none of them.
        public static string Shown(GameObject go)
        {
            if (go.GetComponent<InputFieldCore>() is InputFieldCore input) return input.text;
            if (go.GetComponent<Toggle>() is Toggle toggle) return toggle.isOn ? "on" : "off";
            if (go.GetComponent<Slider>() is Slider slider) return slider.value.ToString(CultureInfo.InvariantCulture);
            if (go.GetComponent<DropdownCore>() is DropdownCore dropdown) return dropdown.Chosen;
            if (go.GetComponent<Text>() is Text text) return text.text;
            if (go.GetComponent<TMP_Text>() is TMP_Text tmpText) return tmpText.text;
            return null;
        }

        // The user selects the control and enters a value: an input field gets the text then ends the edit
        // (onValueChanged, onEndEdit); a toggle on/off (true/false, 1/0); a slider a number; a dropdown an option
        // index (else an option's text). False when the object carries no such control; throws FormatException for a
        // value the control cannot take and InvalidOperationException when the control is not interactable.
        public static bool Set(GameObject go, string value)
        {
            Selectable control = go.GetComponent<Selectable>();
            if (control == null || control is Button) return false;
            if (!control.isActiveAndEnabled || !control.IsInteractable())
                throw new InvalidOperationException(go.name + " is not interactable");
            EventSystem.current.SetSelectedGameObject(go);
            switch (control)
            {
                case InputFieldCore input: input.text = value; input.onEndEdit.Invoke(input.text); break;
                case Toggle toggle: toggle.isOn = OnOff(value); break;
                case Slider slider: slider.value = float.Parse(value, CultureInfo.InvariantCulture); break;
                case DropdownCore dropdown: dropdown.value = Option(value, dropdown.options.FindIndex(o => o.text == value)); break;
                default: return false;
            }
            return true;
        }

        static bool OnOff(string value)
        {
            switch (value.ToLowerInvariant())
            {
                case "on": case "true": case "1": return true;
                case "off": case "false": case "0": return false;
                default: throw new FormatException("a toggle takes on or off, not " + value);
            }
        }

        static int Option(string value, int byText)
        {
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index)) return index;
            if (byText >= 0) return byText;
            throw new FormatException("no option " + value);
        }

        // The first active, enabled component of type T on the object or its ancestors.
        static T Nearest<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found && (!(found is Behaviour b) || b.isActiveAndEnabled)) return found;
            return null;
        }
    }
}
