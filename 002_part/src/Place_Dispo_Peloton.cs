/*
 * Plain record of a peloton slot: offset, saved offset, placement and droitegauche.
 */
using UnityEngine;

public class Place_Dispo_Peloton
{
    public float offset;
    public float placement_peloton;
    public float saveoffset;
    public int droitegauche;
}
