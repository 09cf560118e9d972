/*
 * Moves keyboard focus through a fixed set of input fields when Tab is pressed, going backward
 * while either Shift key is held and wrapping around at both ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class TabNavigation : MonoBehaviour
{
    public TMP_InputField[] inputFields;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            NavigateFields(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift));
        }
    }

    private void NavigateFields(bool shiftHeld)
    {
        GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
        if (selectedObject != null)
        {
            TMP_InputField currentField = selectedObject.GetComponent<TMP_InputField>();
            if (currentField != null)
            {
                // Only fields listed in inputFields take part; if focus is on any other object,
                // Tab does nothing here.
                int currentIndex = System.Array.IndexOf(inputFields, currentField);
                if (currentIndex != -1)
                {
                    int nextIndex;
                    if (shiftHeld)
                    {
                        // Adding the length before the modulo keeps the index non-negative; with 3
                        // fields and index 0, (0 - 1 + 3) % 3 = 2, the last field.
                        nextIndex = (currentIndex - 1 + inputFields.Length) % inputFields.Length;
                    }
                    else
                    {
                        nextIndex = (currentIndex + 1) % inputFields.Length;
                    }
                    inputFields[nextIndex].ActivateInputField();
                }
            }
        }
    }
}
