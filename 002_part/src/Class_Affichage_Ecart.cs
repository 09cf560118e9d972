/*
 * Two plain data holders with no behaviour: Class_Affichage_Ecart carries the values of one
 * display row, and Data_Bots carries per-bot state, grouped as floats, then ints, then strings.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Not marked Serializable, unlike Data_Bots, so Unity's serializer neither saves nor shows its
/// fields; NB_bots and Date are held as text, not numbers.
/// </summary>
public class Class_Affichage_Ecart
{
    public string Name;

    public double Ecart;
    public double Distance_Parcourue;
    public double Vitesse;
    public int Puissance;
    public int peloton;
    public int ID;
    public string NB_bots;
    public string Date;

}

/// <summary>
/// Serializable lets Unity save and show these public fields when a Data_Bots field sits on a
/// component.
/// </summary>
[System.Serializable]
public class Data_Bots
{
    //FLOAT
    public float Timer_G;

    /// <summary>
    /// Created inline, so every new Data_Bots starts with an empty list rather than null.
    /// </summary>
    public List<int> list_power_moy = new List<int>();

    public float distance;
    public float Forme_Jour;
    public float Distance_Restante;
    public float CP;
    public float WPRIME;
    public float wp;
    public float Niveau_Lactique;
    public float speed;
    public float Z_Bots;
    public float offset_placement;
    public float newoffset;
    public float placement_peloton;
    public float new_placement_peloton;
    public float save_offset;

    //INT
    public int ID;
    public int ClassementG;
    public int PTS_ClassementV;
    public int PTS_ClassementPD;
    public int Doit_Prendre_Relais_Peloton;
    public int ID_TEAM;
    public int NB_ECHAPPE_TEAM;
    public int Timing_relai_Peloton;
    public int Est_DS_Peloton;
    public int Statut;

    public int Strategie;

    public int Attaque_Reussie;

    public int waypoinIndex;

    public int Ligne_D_Passee;
    public int Ligne_F_Passee;

    public int num_segment;

    public int Aspiration;
    public int gain_Aspiration;

    public int power_moy;
    public int power_Inst;
    public int power_Inst_Calc;

    public int prct_FTP_CALC;
    public int zone_FTP_CALC;

    public int prct_PMA;
    public int prct_FTP;

    public int FTP_CALC;
    public int zone_FTP;
    public int FTP;
    public int FTP_Save;
    public int PMA;
    public int PMA_Save;

    public int plaine;
    public int vallons;
    public int montagne;
    public int descente;
    public int endurance;
    public int sprint;
    public int pave;
    public int prologue;
    public int clm;
    public int recuperation;

    public int profil;
    public int role;
    public int nb_tour;

    public int estfollow;

    public int droitegauche;

    public int timing_relai;
    public int Dothesprint;

    //STRING

    public string placement_graphique;
    /// <summary>
    /// Name and Team_Name start as null on a new instance.
    /// </summary>
    public string Name;
    public string Team_Name;


}
