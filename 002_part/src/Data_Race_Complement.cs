/*
 * Plain record of per-course segment data: order, end flag, percentage, length and kilometre
 * bounds.
 */
using UnityEngine;

public class Data_Race_Complement
{
    public int id_parcours;
    public int ordre;
    public int en_fin;
    public float pourcent;
    public float longueur;
    public float debut_km;
    public float fin_km;
}
