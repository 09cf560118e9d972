/*
 * Each frame, shows the green sprite while the trainer is connected and Compte.ANT_CONNEXION is 1,
 * otherwise red.
 */
using UnityEngine;
using UnityEngine.UI;

public class MAJ_Icone_ANT : MonoBehaviour
{
    public Sprite ANT_vert;
    public Sprite ANT_rouge;

    // Update is called once per frame
    void Update()
    {
        if(ANTConnectionManager.Instance.fec.connected && Compte.ANT_CONNEXION == 1){

            // Only an object named Image_ANT is updated; elsewhere the script changes nothing.
            if(this.gameObject.name == "Image_ANT"){
                this.gameObject.GetComponent<Image>().sprite = ANT_vert;
            }
            
  
        }
        else{
            if(this.gameObject.name == "Image_ANT"){
                this.gameObject.GetComponent<Image>().sprite = ANT_rouge;
            }

        }

    }
}
