/*
 * Start calls Next_race once; Next_race and Enregistrer have empty bodies, so running this does
 * nothing.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class Load_XML_Career_5 : MonoBehaviour
{

    private void Start()
    {
        Next_race();

    }



    void Next_race()
    {

    }



    void Enregistrer()
    {
       
       

    }

}
