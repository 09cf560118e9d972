/*
 * Plain team record holding five bot ids, breakaway status, rider-type flags, strategy, jersey and
 * name.
 */
using System;
using UnityEngine;

public class Data_Teams
{ 
    public int ID;
    public int ID_BOT1;
    public int ID_BOT2;
    public int ID_BOT3;
    public int ID_BOT4;
    public int ID_BOT5;
    public int STATUT_ECHAPPE;
    public int A_SPRINTEUR;
    public int A_PUNCHEUR;
    public int A_GRIMPEUR;
    public int STRATEGIE;
    public int JERSEY;
    public String Name;

 
}
