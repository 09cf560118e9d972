/*
 * Shows and hides two menu panels. Escape or Afficher_Quitter opens the quit panel, Quitter_NON
 * closes it, and Quitter_OUI replaces it with menu_enre.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
 
public class Gestion_UI : MonoBehaviour
{
    public GameObject menu_quit;
    public GameObject menu_enre;

    // Start is called before the first frame update
    void Start()
    {
        // Both panels start hidden, so they only appear through these methods or Escape.
        menu_quit.SetActive(false);
        menu_enre.SetActive(false);
    }

    public void Afficher_Quitter()
    {
        menu_quit.SetActive(true);
    }

    public void Quitter_NON(){
        menu_quit.SetActive(false);
    }

    public void Quitter_OUI(){
        menu_quit.SetActive(false);
        menu_enre.SetActive(true);
    }

    void Update()
    {
        // Escape toggles only the quit panel and leaves menu_enre as it is.
        if(Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.Escape)){
                if(!(menu_quit.activeSelf)){
                    menu_quit.SetActive(true);
                }
                else{
                    menu_quit.SetActive(false);
                }
        }
    }
}
