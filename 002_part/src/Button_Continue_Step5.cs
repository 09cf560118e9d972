/*
 * Loads scene Resultats_Career_Step5_G either when an Escape key event reaches OnGUI or when
 * Menu_Classement_General is called, for example by a button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Button_Continue_Step5 : MonoBehaviour
{
    void OnGUI()
    {
        if (Event.current.Equals(Event.KeyboardEvent(KeyCode.Escape.ToString()))) 
        {
            SceneManager.LoadScene("Resultats_Career_Step5_G");
            
        }
    }

    public void Menu_Classement_General()
    {
        SceneManager.LoadScene("Resultats_Career_Step5_G");
    }
}
