/*
 * Switches between game screens: each method except Quitter_Partie loads one scene by name with
 * SceneManager.LoadScene, which replaces the current scene, while Quitter_Partie ends the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Quitter : MonoBehaviour
{
   
    //Public pour accès en entrée du script
    public Text Text;
    public GameObject Titre_Career5;
    

    //Local
    string date_abonnement;

    void Start()
    {
    }


    public void Menu_Career1()
    {
      SceneManager.LoadScene("Menu_Career_Step1");
    }

     public void Menu_Career2()
    {
      SceneManager.LoadScene("Menu_Career_Step2");
    }

    public void Menu_Career5()
    {
      SceneManager.LoadScene("Menu_Connexion_MT_Career");
    }
      public void CP5()
    {
      SceneManager.LoadScene("Terrain_CP5");
    }


      public void Quitter_Partie()
{
  // Application.Quit has no effect when the game runs inside the Unity editor.
  Application.Quit();
}
  public void Menu_General()
{
  SceneManager.LoadScene("Menu_Connexion");
}
  public void Menu_General_Step5()
{
  Debug.Log("Menu_Connexion_MT_Career.Num_Etape : " + Menu_Connexion_MT_Career.Num_Etape + " Menu_Connexion_MT_Career.NB_STEP : " + Menu_Connexion_MT_Career.NB_STEP);
  // Once the static step counter Num_Etape reaches or passes NB_STEP, the podium scene is shown.
  // For example, with NB_STEP at 5, step 5 or 6 goes to the podium and step 4 returns to
  // Menu_Connexion.
  if (Menu_Connexion_MT_Career.Num_Etape >= Menu_Connexion_MT_Career.NB_STEP)
  {
    SceneManager.LoadScene("Podium_Career_Step5");

  }

  else
  {
    SceneManager.LoadScene("Menu_Connexion");
  }
  
}
public void Options()
{
  SceneManager.LoadScene("Options");
}
public void Profil()
{
  SceneManager.LoadScene("Profil");
}
public void Entrainement()
{
  SceneManager.LoadScene("Menu_Training");
}

public void Entrainement_MT()
{
  SceneManager.LoadScene("Menu_Training_MT");
}

public void Arcade()
{
  SceneManager.LoadScene("Menu_Arcade");
}

public void Cx()
{
  SceneManager.LoadScene("Test_Gen_CX");
}

public void Climb()
{
  SceneManager.LoadScene("Menu_Climb");
}


public void Personnalisation()
{
   SceneManager.LoadScene("Personnalisation");
}
}
