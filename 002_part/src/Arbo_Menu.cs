/*
 * Menu button handlers that switch to the connection or registration scene, or quit the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Arbo_Menu : MonoBehaviour
{
    public void Connexion()
    {
        SceneManager.LoadScene("Connexion");
    }

    public void Register()
    {
        SceneManager.LoadScene("Register");
    }


    public void Quitter_Partie()
    {
        Application.Quit();
    }
}
