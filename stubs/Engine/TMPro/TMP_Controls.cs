// Stand-in for TextMesh Pro's controls (TMP_InputField, TMP_Dropdown): the same rules as Unity's UI controls.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : InputFieldCore
    {
        // Gives the field the focus: it becomes the EventSystem's selected object.
        public void ActivateInputField() => EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class TMP_Dropdown : DropdownCore { }
}
