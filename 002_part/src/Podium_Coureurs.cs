/*
 * Runs the end-of-race podium scene. On start it ranks all 95 riders by their carried-over total
 * time, dresses the three podium riders in the scene, and starts a 15-second timer back to the
 * connection menu. Entries 0 to 93 come from the bot peloton list and entry 94 is the player's
 * account. The sorted order is reduced to an array of team IDs, and only podium places 2 and 3
 * read it, because the rider object named "1" is always given the yellow material. While the scene
 * is shown, Escape toggles a quit menu, and its yes button sets a flag that the timer checks
 * before it changes scene.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Apart from the static race data, it reads only the materials and the quit panel assigned in the
/// Inspector. The scene must hold rider objects named "1", "2" and "3", each with the cyclist child
/// hierarchy used in Start.
/// </summary>
public class Podium_Coureurs : MonoBehaviour
{
    /// <summary>
    /// Panel offered on Escape. Start hides it before anything else, so if it is unassigned, Start
    /// throws before any podium rider is dressed.
    /// </summary>
    public GameObject menu_quit;
    /// <summary>
    /// Applied to all five recoloured parts of the rider named "1", whatever that rider's team is.
    /// </summary>
    public Material Material_Yellow;
    /// <summary>
    /// Material_Team1 to Material_Team18 map in order onto the eighteen ID_TEAM cases of the switch
    /// in Start.
    /// </summary>
    public Material Material_Team1;
    public Material Material_Team2;
    public Material Material_Team3;
    public Material Material_Team4;
    public Material Material_Team5;
    public Material Material_Team6;
    public Material Material_Team7;
    public Material Material_Team8;
    public Material Material_Team9;
    public Material Material_Team10;
    public Material Material_Team11;
    public Material Material_Team12;
    public Material Material_Team13;
    public Material Material_Team14;
    public Material Material_Team15;
    public Material Material_Team16;
    public Material Material_Team17;
    public Material Material_Team18;
    public Material Cuissard_Black;
    public Material Cuissard_White;
    /// <summary>
    /// Only Quitter_OUI sets this to 1, and Timer_avant_fin loads the menu scene only while it is
    /// still 0.
    /// </summary>
    private int chgt_menu;
    // Start is called before the first frame update
    void Start()
    {
        // WaitForSeconds in Timer_avant_fin counts scaled time, so a time scale of 0 left over
        // from an earlier scene would stop the 15-second timer from ever finishing.
        Time.timeScale = 1f; //temps du jeu
        //cacher menu qui propose de quitter la partie
        menu_quit.SetActive(false);
        chgt_menu = 0;
        // Index i here matches index i of T_Coureur and of the bot list, so all three sources must
        // stay aligned rider by rider.
        List<Ranking> Final_Ranking = new List<Ranking>();
        for (int i = 0; i < 95; i++)
        {
            Ranking rank = new Ranking();
            // Bots fill indexes 0 to 93, so List_Data_Bots_Peloton needs at least 94 entries.
            if(i<94)
            {
                rank.Pseudo = Detail_Career_Step5.List_Data_Bots_Peloton[i].Name;
                rank.Team = Detail_Career_Step5.List_Data_Bots_Peloton[i].Team_Name;
                rank.IDTEAM =  Detail_Career_Step5.List_Data_Bots_Peloton[i].ID_TEAM;
            }
            // The player's entry gets a fixed team label but no IDTEAM, so it keeps whatever a new
            // Ranking holds there. If the player finishes second or third, the switch below sees
            // that value.
            if(i==94)
            {
                rank.Pseudo = Compte.MCompte.Pseudo;
                rank.Team = "Team Ht";
            }
            // Overall time is the total carried over, which already holds this stage's time
            // (Send_Ranking_Career_Step5 adds it), so the array must hold at least 95 entries.
            rank.Timing = Menu_Connexion_MT_Career.T_Coureur[i];
            Final_Ranking.Add(rank);
        }
        // OrderBy sorts ascending and is stable. The lowest total comes first, and riders with
        // equal totals keep their index order, with bots before the player.
        var resa = Final_Ranking.OrderBy(a => a.Timing);
        // R_Final[k] holds the team ID of the rider in place k+1: R_Final[0] is the winner,
        // R_Final[1] is second and R_Final[2] is third.
        int[] R_Final = new int[95];
        int n = 0;
        foreach(Ranking R in resa)
        {
            R_Final[n] = R.IDTEAM;
            n++;
        }
        GameObject t_shirt_bot,helmet_bot,shorts_bot,Arms_bot,Legs_bot;
        SkinnedMeshRenderer Arms_bot_material, Legs_bot_material;
        Material[] tmp_arms_M, tmp_legs_M;       
        
        // Each part is found by a path under a scene object named "1". If the object or the path
        // is missing, Find returns null and the .transform or .gameObject access that follows
        // throws.
        t_shirt_bot = GameObject.Find("1").transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
        helmet_bot = GameObject.Find("1").transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
        shorts_bot = GameObject.Find("1").transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
        Arms_bot = GameObject.Find("1").transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
        Legs_bot = GameObject.Find("1").transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
        Arms_bot_material = Arms_bot.GetComponent<SkinnedMeshRenderer>();
        Legs_bot_material = Legs_bot.GetComponent<SkinnedMeshRenderer>();
        // Arm slot 1 and leg slot 0 are the slots recoloured, so the arm renderer needs at least
        // two materials. The edited arrays only take effect once they are assigned back to
        // sharedMaterials.
        tmp_arms_M = Arms_bot_material.sharedMaterials;
        tmp_legs_M = Legs_bot_material.sharedMaterials;
        tmp_arms_M[1] = Material_Yellow;
        tmp_legs_M[0] = Material_Yellow;
        t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Yellow;
        helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Yellow;
        shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Yellow;
        Arms_bot_material.sharedMaterials = tmp_arms_M;
        Legs_bot_material.sharedMaterials = tmp_legs_M;
        // Indexes 2 and 3 are the second and third podium riders; the first rider was dressed in
        // yellow above.
        for (int index=2; index<4;index++)
        {
            t_shirt_bot = GameObject.Find(index.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
            helmet_bot = GameObject.Find(index.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
            shorts_bot = GameObject.Find(index.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
            Arms_bot = GameObject.Find(index.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
            Legs_bot = GameObject.Find(index.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
            Arms_bot_material = Arms_bot.GetComponent<SkinnedMeshRenderer>();
            Legs_bot_material = Legs_bot.GetComponent<SkinnedMeshRenderer>();
            tmp_arms_M = Arms_bot_material.sharedMaterials;
            tmp_legs_M = Legs_bot_material.sharedMaterials;
            // index-1 turns the object name into a place in R_Final: object "2" reads R_Final[1]
            // and object "3" reads R_Final[2]. Example: if the third-fastest rider's team is
            // ID_TEAM.Bora_Hansgrohe, object "3" gets Material_Team16 on its shirt, helmet,
            // shorts, arm slot 1 and leg slot 0.
            switch(R_Final[index-1])
            {
                // Every case sets the same five slots to one team material. A team ID with no
                // matching case leaves those parts with the materials they already had.
                case (int)ID_TEAM.Soudal: //ID 73 =Soudal
                    tmp_arms_M[1] = Material_Team1;
                    tmp_legs_M[0] = Material_Team1;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team1;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team1;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team1;
                    break;
                case (int)ID_TEAM.Team_Movistar: //ID 74 =Movistar
                    tmp_arms_M[1] = Material_Team2;
                    tmp_legs_M[0] = Material_Team2;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team2;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team2;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team2;
                    break;
                case (int)ID_TEAM.INEOS_Grenadiers: //ID 75 =Ineos
                    tmp_arms_M[1] = Material_Team3;
                    tmp_legs_M[0] = Material_Team3;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team3;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team3;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team3;
                break;
                case (int)ID_TEAM.Team_DSM: //ID 76 =Team_DSM
                    tmp_arms_M[1] = Material_Team4;
                    tmp_legs_M[0] = Material_Team4;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team4;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team4;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team4;
                break;
                case (int)ID_TEAM.Movistar: //ID 77 =Movistar
                    tmp_arms_M[1] = Material_Team5;
                    tmp_legs_M[0] = Material_Team5;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team5;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team5;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team5;
                break;
                 case (int)ID_TEAM.Groupama_FDJ: //ID 78 =Groupama
                    tmp_arms_M[1] = Material_Team6;
                    tmp_legs_M[0] = Material_Team6;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team6;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team6;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team6;
                    break;
                case (int)ID_TEAM.Sunweb: //ID 79 =Sunweb
                    tmp_arms_M[1] = Material_Team7;
                    tmp_legs_M[0] = Material_Team7;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team7;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team7;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team7;
                    break;
                case (int)ID_TEAM.Bahrein_Merida: //ID 80 =Bahrein_Merida
                    tmp_arms_M[1] = Material_Team8;
                    tmp_legs_M[0] = Material_Team8;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team8;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team8;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team8;
                    break;
                case (int)ID_TEAM.Guerewieller_Circus_Wanty: //ID 81 =Guerewieller_Circus_Wanty
                    tmp_arms_M[1] = Material_Team9;
                    tmp_legs_M[0] = Material_Team9;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team9;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team9;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team9;
                break;
                case (int)ID_TEAM.Deceuninck: //ID 82 =Deceuninck
                    tmp_arms_M[1] = Material_Team10;
                    tmp_legs_M[0] = Material_Team10;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team10;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team10;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team10;
                    break;
                case (int)ID_TEAM.Ag2r_Cityroen_Team: //ID 83 =Ag2r_Cityroen_Team
                    tmp_arms_M[1] = Material_Team11;
                    tmp_legs_M[0] = Material_Team11;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team11;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team11;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team11;
                    break;
                case (int)ID_TEAM.Alpecin_Fenix: //ID 84 =Alpecin_Fenix
                    tmp_arms_M[1] = Material_Team12;
                    tmp_legs_M[0] = Material_Team12;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team12;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team12;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team12;
                    break;
                case (int)ID_TEAM.Emirates: //ID 85 =Emirates
                    tmp_arms_M[1] = Material_Team13;
                    tmp_legs_M[0] = Material_Team13;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team13;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team13;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team13;
                break;
                case (int)ID_TEAM.Androni_Giocattoli: //ID 86 =Androni
                    tmp_arms_M[1] = Material_Team14;
                    tmp_legs_M[0] = Material_Team14;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team14;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team14;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team14;
                    break;
                case (int)ID_TEAM.TotalEnergies: //ID 87 =TotalEnergies
                    tmp_arms_M[1] = Material_Team15;
                    tmp_legs_M[0] = Material_Team15;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team15;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team15;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team15;
                    break;
                case (int)ID_TEAM.Bora_Hansgrohe: //ID 88 =Bora_Hansgrohe
                    tmp_arms_M[1] = Material_Team16;
                    tmp_legs_M[0] = Material_Team16;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team16;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team16;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team16;
                    break;
                case (int)ID_TEAM.Trek_Segafredo: //ID 89 =Trek_Segafredo
                    tmp_arms_M[1] = Material_Team17;
                    tmp_legs_M[0] = Material_Team17;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team17;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team17;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team17;
                break;
                case (int)ID_TEAM.Team_UAE_Emirates: //ID 90 =Team_UAE_Emirates
                    tmp_arms_M[1] = Material_Team18;
                    tmp_legs_M[0] = Material_Team18;
                    t_shirt_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team18;
                    helmet_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team18;
                    shorts_bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team18;
                    break;
                
            }
            // These are written back on every iteration. When no case matched, the unchanged
            // arrays are simply reassigned.
            Arms_bot_material.sharedMaterials = tmp_arms_M;
            Legs_bot_material.sharedMaterials = tmp_legs_M;
        }
        
        //Avancer apres "timeToWait" seconds sans interactions utilisateurs
        StartCoroutine(Timer_avant_fin(15)); //en second
    }
    // Update is called once per frame
    void Update()
    {
        // Both conditions test the same Escape key. Each press flips the quit panel between shown
        // and hidden, and the timer keeps running while the panel is open.
        if (Input.GetKeyDown("escape")||Input.GetKeyDown(KeyCode.Escape))
        {
            if (menu_quit.activeSelf==false)
            {
                menu_quit.SetActive(true);
            }
            else //si deja actif, on desactive
            {
                menu_quit.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits the given number of seconds, then loads Menu_Connexion unless Quitter_OUI has already
    /// set chgt_menu. This keeps the same scene from being loaded a second time.
    /// </summary>
    private IEnumerator Timer_avant_fin(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        if (chgt_menu==0)//n'a pas appuye sur OUI pour quitter
        { //on passe a autre chose
            SceneManager.LoadScene("Menu_Connexion");
        }
    }

    /// <summary>
    /// Hides the quit panel without touching the timer, so the scene still changes when the 15
    /// seconds run out.
    /// </summary>
    public void Quitter_NON()
    {
        menu_quit.SetActive(false);
    }
    /// <summary>
    /// Leaves at once instead of waiting for the timer. The flag is set first so that a timer still
    /// pending finds chgt_menu at 1.
    /// </summary>
    public void Quitter_OUI()
    {
        chgt_menu=1;
        //On fais autre chose
        SceneManager.LoadScene("Menu_Connexion");
    }
}
