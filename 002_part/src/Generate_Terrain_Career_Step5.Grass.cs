/*
 * Paints grass on one terrain tile. For the tile named "T_" plus k under ter, it builds four
 * detail density maps, fills a square patch around each Point object inside the tile with random
 * densities, and writes the maps to detail layers 0 to 3. GenerateGrassAll fills two layers of
 * tData over xRes by zRes cells instead, and reuses whatever details0 and details1 arrays were
 * last assigned. The class also holds static waypoint and position lists, which belong to the
 * class rather than to any one instance, plus per-instance road, prop and waypoint coordinate
 * storage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EasyRoads3Dv3;
using UnityEngine.Networking;
using System.Net.Http;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using PathCreation;

public partial class Generate_Terrain_Career_Step5 : MonoBehaviour
{
    void GenerateGrass(int k)
    {
        float a = 0;
        float b = 0;
        // Fresh zeroed arrays sized to the tile's detail resolution, so every cell that no patch
        // reaches ends up with no grass when the layers are written.
        details0 = new int[ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth, ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight];
        details1 = new int[ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth, ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight];
        details2 = new int[ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth, ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight];
        details3 = new int[ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth, ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight];

        // Half-size of each patch in detail cells, equal to 30 world units: with detailWidth 512
        // and size.x 1000, a = 30 * 512 / 1000 = 15.36 cells.
        a = 30 * ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth / ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.size.x;
        b = 30 * ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight / ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.size.z;
       
      
      
        for (int l = 0; l < Point.Count; l++)
        {
            // Keeps only points whose world x and z fall strictly inside a 1000 by 1000 square
            // that starts at the tile's local position.
            if (Point[l].transform.position.x > ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.x && Point[l].transform.position.x < ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.x + 1000 && Point[l].transform.position.z > ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.z && Point[l].transform.position.z < ter.transform.Find("T_" + k.ToString()).gameObject.transform.localPosition.z + 1000)
            {
                var pos = new Vector3();
                // Converts the point's world offset from the terrain origin into detail-map cells:
                // with size.x 1000 and detailWidth 512, an offset of 500 gives pos.x 256.
                float x2 = Point[l].transform.position.x - ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().transform.position.x;
                float z2 = Point[l].transform.position.z - ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().transform.position.z;
                pos.x = (float)(x2 * ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailWidth) / ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.size.x;
                pos.z = (float)(z2 * ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.detailHeight) / ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.size.z;


                // Walks a square of about 2a by 2b cells centred on the point; with pos.x 256 and
                // a 15.36, j runs from 240 to 271.
                for (int j = (int)(pos.x - a); j < pos.x + a; j++)
                {
                    for (int i = (int)(pos.z - b); i < pos.z + b; i++)
                    {
                        int c = 12;
                        // Only indices 1 to 511 are written, so cells in row or column 0 and
                        // beyond 511 stay at zero whatever the detail resolution.
                        if (j > 0 && j < 512 && i > 0 && i < 512)
                        {
                            // Random.Range with int bounds excludes the upper bound, so each layer
                            // gets an independent density from 0 to 11, and overlapping patches
                            // overwrite earlier values.
                            details0[i, j] = UnityEngine.Random.Range(0, c);
                            details1[i, j] = UnityEngine.Random.Range(0, c);
                            details2[i, j] = UnityEngine.Random.Range(0, c);
                            details3[i, j] = UnityEngine.Random.Range(0, c);
                        }
                    }
                }
            }

        }

        // Writes each map from the origin into its own detail layer, so the terrain needs at least
        // four detail prototypes.
        ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 0, details0);
        ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 1, details1);
        ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 2, details2);
        ter.transform.Find("T_" + k.ToString()).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 3, details3);

    }


    /// <summary>
    /// Needs details0 and details1 already allocated with at least xRes by zRes cells; every cell
    /// in that range gets a density from 0 to 5.
    /// </summary>
    void GenerateGrassAll()
    {
        for (int i = 0; i < xRes; i++)
        {
            for (int j = 0; j < zRes; j++)
            {
                details0[i, j] = UnityEngine.Random.Range(0, 6);
                details1[i, j] = UnityEngine.Random.Range(0, 6);
            }
        }
        tData.SetDetailLayer(0, 0, 0, details0);
        tData.SetDetailLayer(0, 0, 1, details1);
    }





    /// <summary>
    /// These lists are static, so every instance shares them and they keep their contents as long
    /// as the class is loaded.
    /// </summary>
    public static List<Data_Race_Ballons> List_Data_Race_Ballons = new List<Data_Race_Ballons>();
    public static List<float> encouragementPositions = new List<float>();
    public static List<Vector3> list_CG = new List<Vector3>();
    public static List<Vector3> list_WPT = new List<Vector3>();
    public static List<Vector3> list_WPT_Follow = new List<Vector3>();
    public static List<Vector3> list_STRAVA = new List<Vector3>();
    public static List<Vector3> NewlistWaypoint = new List<Vector3>();
    public List<ERRoadNetwork> L_ERR_N = new List<ERRoadNetwork>();
    public List<ERRoad> L_ERR = new List<ERRoad>();
    List<Transform> supporters = new List<Transform>();
    List<Transform> voitures_supporters = new List<Transform>();
    List<Transform> bushes = new List<Transform>();
    List<Transform> panneaux = new List<Transform>();
    List<Transform> panneauxS = new List<Transform>();
    List<Vector3> list = new List<Vector3>();
    List<Vector3> list_Points_Bot = new List<Vector3>();

    /// <summary>
    /// These start as empty arrays, so reading any element before they are replaced throws.
    /// </summary>
    double[] waypoint_x = new double[0];
    double[] waypoint_z = new double[0];
    double[] waypoint_y = new double[0];

    

    double[] waypoint_STRAVA_x = new double[0];
    double[] waypoint_STRAVA_z = new double[0];
    double[] waypoint_STRAVA_y = new double[0];

    double[] waypoint_CG_x = new double[0];
    double[] waypoint_CG_z = new double[0];
    double[] waypoint_CG_y = new double[0];

    public double[] waypoint_WPT_x = new double[0];
    public double[] waypoint_WPT_z = new double[0];
    public double[] waypoint_WPT_y = new double[0];











}
