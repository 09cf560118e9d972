/*
 * Dresses the riders in the scene and loads their race standings from the career state in
 * Menu_Connexion_MT_Career. MAJ_des_maillots first gives each bot in List_Data_Bots_Peloton the
 * material for its team ID, matched by list position. Then, except on stage 1, it picks the
 * yellow, polka-dot and green leaders from the 95-slot arrays T_Coureur, PD_Coureur and G_Coureur
 * and repaints that rider's kit. Slots 0 to 93 are children of "Bots" and slot 94 is the player's
 * "Cyclist_Animated". Init_Data_Bots ranks the same times to set each bot's ClassementG, then
 * copies points, remaining distance and gap to the leader into the bot data. Both methods assume
 * that list order, array index and scene child names line up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using EasyRoads3Dv3;
using PathCreation;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Paints team kits first and leader jerseys after, so a jersey material overwrites the team
    /// material that the loop gave the same rider. The three jersey blocks must also run in this
    /// order, because the polka-dot pick reads numeroJaune and the green pick reads numeroPois.
    /// </summary>
    private void MAJ_des_maillots() {
        // Position in List_Data_Bots_Peloton doubles as the scene child name under "Bots", so list
        // entry 0 is dressed on "Bots/0", entry 1 on "Bots/1", and so on.
        int num = 0;  
        // Minus one means no holder yet. On stage 1 the three jersey blocks are skipped and these
        // stay at minus one.
        int numeroJaune=-1;
        int numeroVert=-1;
        int numeroPois=-1;
        // The loop advances num once per list entry, including bots whose team ID matches no case,
        // so the list index and the scene child stay in step.
        foreach (Data_Bots donnees_bots in List_Data_Bots_Peloton) {
            // The path search needs a "Bots" object holding a child named after the index, with
            // the cyclist rig parts beneath it. If any of these is missing, the lookup returns
            // null and the chained calls fail.
            GameObject Maillot_Bot = GameObject.Find("Bots/" + num.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
             GameObject Casque_Bot = GameObject.Find("Bots/" + num.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
             GameObject Cuissard_Bot = GameObject.Find("Bots/" + num.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
             GameObject Manche_Bot = GameObject.Find("Bots/" + num.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
             GameObject Jambe_Bot = GameObject.Find("Bots/" + num.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
             SkinnedMeshRenderer bot_Manche = Manche_Bot.GetComponent<SkinnedMeshRenderer>();
             SkinnedMeshRenderer bot_Jambe = Jambe_Bot.GetComponent<SkinnedMeshRenderer>();
             // The arrays read from sharedMaterials are copies, so changing an element here has no
             // visible effect until the array is assigned back after the switch.
             Material[] mats_Manche_bot = bot_Manche.sharedMaterials;
             Material[] mats_Jambe_bot = bot_Jambe.sharedMaterials;
            // Team IDs 73 to 90 map in order to Material_Team1 to Material_Team18. For example, a
            // bot with ID_TEAM 80 gets Material_Team8, because 80 minus 72 is 8. Any other ID
            // matches no case, and that bot keeps its current materials.
            switch (donnees_bots.ID_TEAM) { 
            case 73: {
                 // Only sleeve slot 1 and leg slot 0 take the team material, so the other slots on
                 // those meshes, such as skin, are left alone.
                 mats_Manche_bot[1] =Material_Team1;
                 mats_Jambe_bot[0]=Material_Team1;
                 // Assigning .material replaces only the renderer's first material, so the jersey,
                 // helmet and shorts meshes are treated as single-material parts.
                 Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team1;
                 Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team1;
                 Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team1;
                 break;
            }
            case 74: {
                 mats_Manche_bot[1] =Material_Team2;
                 mats_Jambe_bot[0]=Material_Team2;
                 Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team2;
                 Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team2;
                 Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team2;
                 break;
            }
            case 75: {
                 mats_Manche_bot[1] =Material_Team3;
                 mats_Jambe_bot[0]=Material_Team3;
                 Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team3;
                 Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team3;
                 Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team3;
                 break;
            }
                case 76: {
                    mats_Manche_bot[1] =Material_Team4;
                    mats_Jambe_bot[0]=Material_Team4;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team4;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team4;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team4;
                    break;
                }
                case 77: {
                    mats_Manche_bot[1] =Material_Team5;
                    mats_Jambe_bot[0]=Material_Team5;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team5;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team5;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team5;
                    break;
                }
                case 78: {
                    mats_Manche_bot[1] =Material_Team6;
                    mats_Jambe_bot[0]=Material_Team6;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team6;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team6;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team6;
                    break;
                }
                case 79: {
                    mats_Manche_bot[1] =Material_Team7;
                    mats_Jambe_bot[0]=Material_Team7;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team7;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team7;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team7;
                    break;
                }
                case 80: {
                    mats_Manche_bot[1] =Material_Team8;
                    mats_Jambe_bot[0]=Material_Team8;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team8;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team8;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team8;
                    break;
                }
                case 81: {
                    mats_Manche_bot[1] =Material_Team9;
                    mats_Jambe_bot[0]=Material_Team9;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team9;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team9;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team9;
                    break;
                }
                case 82: {
                    mats_Manche_bot[1] =Material_Team10;
                    mats_Jambe_bot[0]=Material_Team10;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team10;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team10;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team10;
                    break;
                }
                case 83: {
                    mats_Manche_bot[1] =Material_Team11;
                    mats_Jambe_bot[0]=Material_Team11;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team11;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team11;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team11;
                    break;
                }
                case 84: {
                    mats_Manche_bot[1] =Material_Team12;
                    mats_Jambe_bot[0]=Material_Team12;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team12;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team12;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team12;
                    break;
                }
                case 85: {
                    mats_Manche_bot[1] =Material_Team13;
                    mats_Jambe_bot[0]=Material_Team13;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team13;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team13;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team13;
                    break;
                }
                case 86: {
                    mats_Manche_bot[1] =Material_Team14;
                    mats_Jambe_bot[0]=Material_Team14;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team14;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team14;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team14;
                    break;
                }
                case 87: {
                    mats_Manche_bot[1] =Material_Team15;
                    mats_Jambe_bot[0]=Material_Team15;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team15;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team15;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team15;
                    break;
                }
                case 88: {
                    mats_Manche_bot[1] =Material_Team16;
                    mats_Jambe_bot[0]=Material_Team16;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team16;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team16;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team16;
                    break;
                }
                case 89: {
                    mats_Manche_bot[1] =Material_Team17;
                    mats_Jambe_bot[0]=Material_Team17;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team17;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team17;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team17;
                    break;
                }
                case 90: {
                    mats_Manche_bot[1] =Material_Team18;
                    mats_Jambe_bot[0]=Material_Team18;
                    Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team18;
                    Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team18;
                    Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Team18;
                    break;
                }
            }
            // Writing the edited copies back is the step that actually applies the sleeve and leg
            // changes. This happens even when no case matched, in which case the arrays are
            // unchanged.
            bot_Manche.sharedMaterials = mats_Manche_bot;
            bot_Jambe.sharedMaterials = mats_Jambe_bot;
            num++;
        }
        // On the first stage nobody has accumulated times or points yet, so no leader jerseys are
        // given out.
        if(Menu_Connexion_MT_Career.Num_Etape!=1){
        // The starting value only needs to exceed any real cumulative time. A rider whose time is
        // not below it can never take the jersey.
        float temp = 100000000;
        int num_jaune=0;
        // This is a minimum search over all 95 slots. Because the comparison is strict, a tie
        // keeps the lower index. For example, if T_Coureur[3] is 3600 and T_Coureur[10] is 3590,
        // num_jaune ends at 10. A slot holding 0 would count as the lowest time here.
        for (int i=0;i<95;i++){
            if (Menu_Connexion_MT_Career.T_Coureur[i]<temp){
                           temp=Menu_Connexion_MT_Career.T_Coureur[i];
                           num_jaune=i;
            }       
        }
        Debug.Log("Numéro jaune :"+num_jaune);
        // The yellow index is stored so that the polka-dot and green searches can skip this rider.
        // The exclusion means one rider never wears two of these jerseys unless a rescan falls
        // back to index 0.
        numeroJaune=num_jaune;
        // Indices 0 to 93 are bots under "Bots". The only other result the loop can produce is 94,
        // which is the player's own model in the else branch.
        if(num_jaune<94){
        GameObject Maillot_Bot = GameObject.Find("Bots").transform.Find(num_jaune.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
        GameObject Casque_Bot = GameObject.Find("Bots").transform.Find(num_jaune.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
        GameObject Cuissard_Bot = GameObject.Find("Bots").transform.Find(num_jaune.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
        GameObject Manche_Bot = GameObject.Find("Bots").transform.Find(num_jaune.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
        GameObject Jambe_Bot = GameObject.Find("Bots").transform.Find(num_jaune.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
        SkinnedMeshRenderer bot_Manche = Manche_Bot.GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer bot_Jambe = Jambe_Bot.GetComponent<SkinnedMeshRenderer>();
        Material[] mats_Manche_bot = bot_Manche.sharedMaterials;
        Material[] mats_Jambe_bot = bot_Jambe.sharedMaterials;
        // This is the same sleeve-slot and leg-slot edit as the team pass, with the same
        // copy-and-assign-back pattern, so the yellow kit fully replaces the team kit.
        mats_Manche_bot[1] =Material_Yellow;
        mats_Jambe_bot[0]=Material_Yellow;
        bot_Manche.sharedMaterials = mats_Manche_bot;
        bot_Jambe.sharedMaterials = mats_Jambe_bot;
        Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Yellow;
        Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Yellow;
        Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_Yellow;
        }
        else{
            // Slot 94 belongs to the player, whose rig sits under "Cyclist_Animated" rather than
            // "Bots". The same five parts are repainted there.
            GameObject Maillot_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
            GameObject Casque_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
            GameObject Cuissard_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
            GameObject Manche_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
            GameObject Jambe_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
            SkinnedMeshRenderer bot_Manche = Manche_Bot.GetComponent<SkinnedMeshRenderer>();
            SkinnedMeshRenderer bot_Jambe = Jambe_Bot.GetComponent<SkinnedMeshRenderer>();
            Material[] mats_Manche_bot = bot_Manche.sharedMaterials;
            Material[] mats_Jambe_bot = bot_Jambe.sharedMaterials;
            mats_Manche_bot[1] =Material_Yellow;
            mats_Jambe_bot[0]=Material_Yellow;
            bot_Manche.sharedMaterials = mats_Manche_bot;
            bot_Jambe.sharedMaterials = mats_Jambe_bot;
            Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Yellow;
            Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Yellow;
            Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_Yellow;
            
        }
        }
            if(Menu_Connexion_MT_Career.Num_Etape!=1){
        // The maximum search starts at 0, so only riders with positive points can win. A strict
        // comparison keeps the lower index on ties. If every value is 0 or less, the result
        // defaults to index 0.
        float temp2 = 0;
        int num_a_pois=0;
        for (int i=0;i<95;i++){
            if (Menu_Connexion_MT_Career.PD_Coureur[i]>temp2){
                temp2=Menu_Connexion_MT_Career.PD_Coureur[i];
                num_a_pois=i;
            }       
        }
        // If the points leader already wears yellow, the array is scanned again without that
        // index. For example, if PD_Coureur gives 50 to yellow rider 12 and 40 to rider 7, the
        // jersey goes to 7.
        if (num_a_pois==numeroJaune){
            num_a_pois=0;
            temp2=0;
            for (int i=0;i<95;i++){
            if (Menu_Connexion_MT_Career.PD_Coureur[i]>temp2 && i!=numeroJaune){
                temp2=Menu_Connexion_MT_Career.PD_Coureur[i];
                num_a_pois=i;
            }       
        }
        }
        // The polka-dot index is stored so that the green search can exclude it.
        numeroPois=num_a_pois;
        Debug.Log("Numéro à pois :"+num_a_pois);
        // The split between bots and player is the same as for yellow: index 94 repaints
        // "Cyclist_Animated" with Material_PD.
        if(num_a_pois<94){
        GameObject Maillot_Bot = GameObject.Find("Bots").transform.Find(num_a_pois.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
        GameObject Casque_Bot = GameObject.Find("Bots").transform.Find(num_a_pois.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
        GameObject Cuissard_Bot = GameObject.Find("Bots").transform.Find(num_a_pois.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
        GameObject Manche_Bot = GameObject.Find("Bots").transform.Find(num_a_pois.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
        GameObject Jambe_Bot = GameObject.Find("Bots").transform.Find(num_a_pois.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
        SkinnedMeshRenderer bot_Manche = Manche_Bot.GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer bot_Jambe = Jambe_Bot.GetComponent<SkinnedMeshRenderer>();
        Material[] mats_Manche_bot = bot_Manche.sharedMaterials;
        Material[] mats_Jambe_bot = bot_Jambe.sharedMaterials;
        mats_Manche_bot[1] =Material_PD;
        mats_Jambe_bot[0]=Material_PD;
        bot_Manche.sharedMaterials = mats_Manche_bot;
        bot_Jambe.sharedMaterials = mats_Jambe_bot;
        Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_PD;
        Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_PD;
        Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_PD;
        }else{
            GameObject Maillot_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
            GameObject Casque_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
            GameObject Cuissard_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
            GameObject Manche_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
            GameObject Jambe_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
            SkinnedMeshRenderer bot_Manche = Manche_Bot.GetComponent<SkinnedMeshRenderer>();
            SkinnedMeshRenderer bot_Jambe = Jambe_Bot.GetComponent<SkinnedMeshRenderer>();
            Material[] mats_Manche_bot = bot_Manche.sharedMaterials;
            Material[] mats_Jambe_bot = bot_Jambe.sharedMaterials;
            mats_Manche_bot[1] =Material_PD;
            mats_Jambe_bot[0]=Material_PD;
            bot_Manche.sharedMaterials = mats_Manche_bot;
            bot_Jambe.sharedMaterials = mats_Jambe_bot;
            Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_PD;
            Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_PD;
            Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_PD;
        }
        }
    if(Menu_Connexion_MT_Career.Num_Etape!=1){
        // Green is picked like polka-dot: the rider with the largest positive G_Coureur value,
        // lower index on ties, index 0 if nobody has points.
        float temp3 = 0;
        int num_vert=0;
        for (int i=0;i<95;i++){
            if (Menu_Connexion_MT_Career.G_Coureur[i]>temp3){
                temp3=Menu_Connexion_MT_Career.G_Coureur[i];
                num_vert=i;
            }       
        }
        // The first exclusion only skips the yellow holder, so its result can still land on the
        // polka-dot holder. The next check handles that case.
        if (num_vert==numeroJaune){
            num_vert=0;
            temp3=0;
            for (int i=0;i<95;i++){
            if (Menu_Connexion_MT_Career.G_Coureur[i]>temp3 && i!=numeroJaune){
                temp3=Menu_Connexion_MT_Career.G_Coureur[i];
                num_vert=i;
            }       
        }
        }
        // When the green pick matches the polka-dot holder, the rescan skips both the polka-dot
        // and the yellow indices. This way green goes to the best remaining rider by G_Coureur.
        if (num_vert==numeroPois){
            num_vert=0;
            temp3=0;
            for (int i=0;i<95;i++){
            if (Menu_Connexion_MT_Career.G_Coureur[i]>temp3 && i!=numeroPois && i!=numeroJaune){
                temp3=Menu_Connexion_MT_Career.G_Coureur[i];
                num_vert=i;
            }       
        }
        }
        Debug.Log("Numéro vert :"+num_vert);
        // The number of the green holder is only logged and not stored, since no later step reads
        // it. Index 94 again means the player's model.
        if(num_vert<94){
        GameObject Maillot_Bot = GameObject.Find("Bots").transform.Find(num_vert.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
        GameObject Casque_Bot = GameObject.Find("Bots").transform.Find(num_vert.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
        GameObject Cuissard_Bot = GameObject.Find("Bots").transform.Find(num_vert.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
        GameObject Manche_Bot = GameObject.Find("Bots").transform.Find(num_vert.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
        GameObject Jambe_Bot = GameObject.Find("Bots").transform.Find(num_vert.ToString()).transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
        SkinnedMeshRenderer bot_Manche = Manche_Bot.GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer bot_Jambe = Jambe_Bot.GetComponent<SkinnedMeshRenderer>();
        Material[] mats_Manche_bot = bot_Manche.sharedMaterials;
        Material[] mats_Jambe_bot = bot_Jambe.sharedMaterials;
        mats_Manche_bot[1] =Material_Green;
        mats_Jambe_bot[0]=Material_Green;
        bot_Manche.sharedMaterials = mats_Manche_bot;
        bot_Jambe.sharedMaterials = mats_Jambe_bot;
        Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_Green;
        Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Green;
        Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_Green;
        }else{
            GameObject Maillot_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/T-Shirt").gameObject;
            GameObject Casque_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Helmet").gameObject;
            GameObject Cuissard_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Shorts").gameObject;
            GameObject Manche_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Arms").gameObject;
            GameObject Jambe_Bot = GameObject.Find("Cyclist_Animated").transform.Find("SK_Male_Cyclist_A-Pose/Legs").gameObject;
            SkinnedMeshRenderer bot_Manche = Manche_Bot.GetComponent<SkinnedMeshRenderer>();
            SkinnedMeshRenderer bot_Jambe = Jambe_Bot.GetComponent<SkinnedMeshRenderer>();
            Material[] mats_Manche_bot = bot_Manche.sharedMaterials;
            Material[] mats_Jambe_bot = bot_Jambe.sharedMaterials;
            mats_Manche_bot[1] =Material_Green;
            mats_Jambe_bot[0]=Material_Green;
            bot_Manche.sharedMaterials = mats_Manche_bot;
            bot_Jambe.sharedMaterials = mats_Jambe_bot;
            Maillot_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Green;
            Casque_Bot.GetComponent<SkinnedMeshRenderer>().material = Material_Green;
            Cuissard_Bot.GetComponent<SkinnedMeshRenderer>().material =Material_Green;
        }
        }
            }
    /// <summary>
    /// Fills the per-bot fields used during the stage: overall rank, polka-dot and green points,
    /// remaining distance and time gap to the overall leader. The first 94 list entries must be in
    /// the same order as the first 94 slots of the career arrays.
    /// </summary>
    void Init_Data_Bots() {
        
            //On défini le timer 0 du GC
            float temp = 1000000000000;
            // The minimum over the 95 cumulative times is the leader's time, which later becomes
            // the zero point for each bot's Timer_G. Slots holding 0 are not skipped here, unlike
            // in the ranking below.
            for (int i=0;i<95;i++){
                if (Menu_Connexion_MT_Career.T_Coureur[i]<temp){
                           temp=Menu_Connexion_MT_Career.T_Coureur[i];
                                   }       
            }
            //Init classement GC
            List<Ranking> listToClassement = new List<Ranking>();
            // The ranking list covers every slot of T_Coureur. Slots 0 to 93 take their name and
            // team from the matching bot, and slot 94 takes the player's pseudo.
            for (int g = 0; g < Menu_Connexion_MT_Career.T_Coureur.Length; g++)
            {
                Ranking r = new Ranking();
                if (g < 94)
                {
                    r.Pseudo = List_Data_Bots_Peloton[g].Name;
                    r.Team = List_Data_Bots_Peloton[g].Team_Name;
                }
                if (g == 94) {
                    r.Pseudo = Compte.MCompte.Pseudo;
                    r.Team = "BELTETIX TRO";
                }
                r.Timing = Menu_Connexion_MT_Career.T_Coureur[g];
                // Riders with no positive time are left out of the ranking, so their ClassementG
                // keeps whatever value it already had.
                if (r.Timing > 0)
                {
                    listToClassement.Add(r);
                }
            }

            // OrderBy is a stable ascending sort, so the fastest time ranks first and equal times
            // keep their slot order.
            IOrderedEnumerable<Ranking> orderedList = listToClassement.OrderBy(o => o.Timing);

            // Ranks start at 1 and follow sorted order.
            int i2 = 1;
            foreach (Ranking r in orderedList)
            {
                // The player's entry has no Data_Bots to update but still uses up a rank. For
                // example, with the player at 100, bot A at 90 and bot B at 110, A gets rank 1,
                // the player holds 2, and B gets rank 3.
                if (r.Pseudo != Compte.MCompte.Pseudo)
                {
                    // Find returns the first bot whose Name matches, so bot names must be unique
                    // and must match their Ranking entry. Otherwise a rank lands on the wrong bot,
                    // or the lookup returns null.
                    List_Data_Bots_Peloton.Find(x => x.Name == r.Pseudo).ClassementG=i2;
                }
                i2++;
            }
            
            // This loop runs over nb_bots_peloton entries, reading career-array slot i for list
            // entry i. The count must not exceed the length of either the list or the arrays.
            for (int i = 0; i < nb_bots_peloton; i++) {
                // The points are copied as they stand from the career arrays, the same values that
                // MAJ_des_maillots uses to pick the polka-dot and green holders.
                List_Data_Bots_Peloton[i].PTS_ClassementPD = Menu_Connexion_MT_Career.PD_Coureur[i];
                List_Data_Bots_Peloton[i].PTS_ClassementV = Menu_Connexion_MT_Career.G_Coureur[i];
                // Every bot starts with the same remaining distance, taken from Distance_Off and
                // narrowed to float.
                List_Data_Bots_Peloton[i].Distance_Restante = (float) Distance_Off;
                // The gap to the overall leader is this bot's time minus the minimum found above.
                // For example, with a leader at 3590 and this bot at 3600, Timer_G is 10, and the
                // leader itself gets 0.
                List_Data_Bots_Peloton[i].Timer_G = (Menu_Connexion_MT_Career.T_Coureur[i]-temp);

            }
        }
}
