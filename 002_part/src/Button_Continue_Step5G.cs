/*
 * Loads scene Menu_Career_Step5 either when OnGUI sees an Escape key event or when Menu_Career5 is
 * called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Button_Continue_Step5G : MonoBehaviour
{
    void OnGUI()
    {
        if (Event.current.Equals(Event.KeyboardEvent(KeyCode.Escape.ToString()))) 
        {
            SceneManager.LoadScene("Menu_Career_Step5");
            
        }
    }

    public void Menu_Career5()
    {
        SceneManager.LoadScene("Menu_Career_Step5");
    }
}
