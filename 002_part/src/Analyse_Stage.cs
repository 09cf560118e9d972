/*
 * Plain data record for a stage analysis: ids, terrain type, distances and percentage.
 */
using UnityEngine;

public class Analyse_Stage
{
    public int id, type_terrain;
    public int index;
    public int Dist_avt_fin, longueur;

    public float prc_moyen;
}
