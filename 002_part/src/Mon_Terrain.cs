/*
 * Plain record of a terrain id with its x and z bounds.
 */
using UnityEngine;

public class Mon_Terrain
{
    public int id;
    public int xmin, xmax, zmin, zmax;
}
