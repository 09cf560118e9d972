/*
 * Places race markers along the route held in Detail_Career_Step5 and clears grass on the terrain.
 * Start and finish cubes and balloons sit at fixed offsets from the ends of points_Vect3. Green
 * and PD balloons, cubes and side barrier runs sit at indices read from the server.
 * Chargement_Ballons is a coroutine that fills List_Data_Race_Ballons and the static
 * encouragementPositions from the response. It then starts a chain: PlacementBallons_Green_PD
 * calls Placement_Cubes_Green_PD, which calls PlacementBarrieres_Green_PD once per group. Every
 * position is an index into points_Vect3 read at call time, and the last two methods zero grass
 * detail cells, either around the objects in Point on one terrain tile or over a fixed block of
 * tData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class Generate_Terrain_Career_Step5: MonoBehaviour
{
    /// <summary>
    /// Sets four cubes on the route and turns each toward a neighbouring point with LookRotation.
    /// Cube_Depart uses the points array; the other three are counted back from the end of
    /// points_Vect3, so that array needs at least 1050 entries.
    /// </summary>
    void PlacementCubes()
    {
        Cube_Depart.transform.position = new Vector3((float)Detail_Career_Step5.points[6].position.x,(float)Detail_Career_Step5.points[6].position.y,(float)Detail_Career_Step5.points[6].position.z);
        // Cube_Depart looks from points[6] back toward points[5], the lower index, while the three
        // cubes below each look toward the next higher index.
        Vector3 direction = Detail_Career_Step5.points[5].position - Cube_Depart.transform.position;
        Cube_Depart.transform.rotation = Quaternion.LookRotation(direction);

        // Offsets are counted from the end of the array: with 5000 points, Cube_FM sits at index
        // 3950, Cube_Sprint at 4650 and Cube_Arrivee at 4955.
        Cube_FM.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-1050].x,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-1050].y,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-1050].z);
        Vector3 direction2 = Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-1049] - Cube_FM.transform.position;
        Cube_FM.transform.rotation = Quaternion.LookRotation(direction2);

        Cube_Sprint.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-350].x,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-350].y,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-350].z);
        Vector3 direction3 = Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-349] - Cube_Sprint.transform.position;
        Cube_Sprint.transform.rotation = Quaternion.LookRotation(direction3);

        Cube_Arrivee.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].x,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].y,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].z);
        Vector3 direction4 = Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-44] - Cube_Arrivee.transform.position;
        Cube_Arrivee.transform.rotation = Quaternion.LookRotation(direction4);

    }

    /// <summary>
    /// Ballon_Depart sits on points[1] and looks toward points[2]. Ballon_Arrivee sits five indices
    /// before Cube_Arrivee (Length-50 against Length-45), and Ballon_FR takes the same index and
    /// heading as Cube_FM.
    /// </summary>
    void PlacementBallons()
    {
        Ballon_Depart.transform.position = new Vector3((float)Detail_Career_Step5.points[1].position.x,(float)Detail_Career_Step5.points[1].position.y,(float)Detail_Career_Step5.points[1].position.z);
        Vector3 direction = Detail_Career_Step5.points[2].position - Ballon_Depart.transform.position;
        Ballon_Depart.transform.rotation = Quaternion.LookRotation(direction);

        Ballon_Arrivee.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-50].x,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-50].y,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-50].z);
        Vector3 direction2 = Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-49] - Ballon_Arrivee.transform.position;
        Ballon_Arrivee.transform.rotation = Quaternion.LookRotation(direction2);

        Ballon_FR.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-1050].x,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-1050].y,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-1050].z);
        Vector3 direction3 = Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-1049] - Ballon_FR.transform.position;
        Ballon_FR.transform.rotation = Quaternion.LookRotation(direction3);

    }

    /// <summary>
    /// Posts the race id and reads the sprint and climb kilometre records. On a failed request it
    /// only logs, so the list and the encouragement positions stay as Start left them, empty.
    /// </summary>
    IEnumerator Chargement_Ballons()
    {
        WWWForm form = new WWWForm();
        form.AddField("race", Menu_Connexion_MT_Career.ID_PARCOURS);

        // The using block disposes the request when the coroutine leaves it, on the error branch
        // as well as after parsing.
        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur+Data_Obvatro.PHP_CHARGEMENT_DATA_RACE_BALLONS, form))
        {
            // The coroutine resumes here only once the request has finished, so everything below
            // runs on a later frame than the StartCoroutine call.
            yield return www.SendWebRequest();

            if(www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Erreur : Chargement DATA RACE BALLONS");
            }
            else
            {
                Debug.Log("Chargement DATA RACE BALLONS complete!");

                Data_Race_Ballons data;
                string[] str;
                // The expected body is a set of records separated by tabs, each holding twelve
                // integers separated by newlines. The loop stops at str.Length-1, so text after
                // the last tab is never parsed, and a body with no tab yields no record at all.
                str = www.downloadHandler.text.Split('\t');
                for (int i=0; i< str.Length-1; i++)
                {
                    data = new Data_Race_Ballons();

                    // Field order within a record is three green indices, their three point
                    // values, three PD indices, then their three point values. int.Parse throws on
                    // a field that is not an integer, and a record with fewer than twelve lines
                    // throws on indexing; either ends the coroutine with the list partly filled.
                    data.G1_km = int.Parse((str[i].Split('\n')[0]));
                    data.G2_km = int.Parse((str[i].Split('\n')[1]));
                    data.G3_km = int.Parse((str[i].Split('\n')[2]));
                    data.pts_G1 = int.Parse((str[i].Split('\n')[3]));
                    data.pts_G2 = int.Parse((str[i].Split('\n')[4]));
                    data.pts_G3 = int.Parse((str[i].Split('\n')[5]));
                    data.PD1_km = int.Parse((str[i].Split('\n')[6]));
                    data.PD2_km = int.Parse((str[i].Split('\n')[7]));
                    data.PD3_km = int.Parse((str[i].Split('\n')[8]));
                    data.pts_PD1 = int.Parse((str[i].Split('\n')[9]));
                    data.pts_PD2 = int.Parse((str[i].Split('\n')[10]));
                    data.pts_PD3 = int.Parse((str[i].Split('\n')[11]));

                    List_Data_Race_Ballons.Add(data);
                    // Placement runs after each record is added and walks the whole list every
                    // time. A marker therefore ends at the last record that gives it a non-zero
                    // index, and barrier runs are instantiated again on each pass.
                    PlacementBallons_Green_PD();

                }
                // On charge la liste qe contient toutes les positions des encouragements
                if (List_Data_Race_Ballons[0].G1_km != 0){
                    Generate_Terrain_Career_Step5.encouragementPositions.Add( List_Data_Race_Ballons[0].G1_km);
                }

                if (List_Data_Race_Ballons[0].G2_km != 0){
                    Generate_Terrain_Career_Step5.encouragementPositions.Add(List_Data_Race_Ballons[0].G2_km);
                }

                if (List_Data_Race_Ballons[0].G3_km != 0){
                    Generate_Terrain_Career_Step5.encouragementPositions.Add( List_Data_Race_Ballons[0].G3_km);
                }

                if (List_Data_Race_Ballons[0].PD1_km != 0){
                    Generate_Terrain_Career_Step5.encouragementPositions.Add( List_Data_Race_Ballons[0].PD1_km);
                }

                if (List_Data_Race_Ballons[0].PD2_km != 0){
                    Generate_Terrain_Career_Step5.encouragementPositions.Add( List_Data_Race_Ballons[0].PD2_km);
                }

                if (List_Data_Race_Ballons[0].PD3_km != 0){
                    Generate_Terrain_Career_Step5.encouragementPositions.Add( List_Data_Race_Ballons[0].PD3_km);
                }

                // Sorting happens before 0 is appended, so 0 ends the list instead of leading it.
                // For example, G1_km 3000 and PD1_km 1500 with the others 0 gives 1500, 3000, 0.
                // Values already in the static list take part in the sort too.
                Generate_Terrain_Career_Step5.encouragementPositions.Sort();
                Generate_Terrain_Career_Step5.encouragementPositions.Add(0);

        
            }
        }
    }

    /// <summary>
    /// Moves each green and PD balloon to the route point at its record's index and skips zero
    /// indices. The index is used directly into points_Vect3, so it must lie between 1 and
    /// Length-1. After the loop it hands on to cube and barrier placement.
    /// </summary>
    void PlacementBallons_Green_PD()
    {
        foreach (Data_Race_Ballons data in List_Data_Race_Ballons)
        {
            if(data.G1_km != 0)
            {
                Ballon_Green_1.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G1_km].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G1_km].y,(float)Detail_Career_Step5.points_Vect3[(int)data.G1_km].z);
                // The heading points back to index km-1, the reverse of the finish-side markers
                // placed in PlacementBallons.
                Vector3 direction = Detail_Career_Step5.points_Vect3[(int)data.G1_km-1] - Ballon_Green_1.transform.position;
                Ballon_Green_1.transform.rotation = Quaternion.LookRotation(direction);
            }

            if(data.G2_km != 0)
            {
                Ballon_Green_2.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G2_km].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G2_km].y,(float)Detail_Career_Step5.points_Vect3[(int)data.G2_km].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[(int)data.G2_km-1] - Ballon_Green_2.transform.position;
                Ballon_Green_2.transform.rotation = Quaternion.LookRotation(direction2);
            }

            if(data.G3_km != 0)
            {
                Ballon_Green_3.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G3_km].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G3_km].y,(float)Detail_Career_Step5.points_Vect3[(int)data.G3_km].z);
                Vector3 direction3 = Detail_Career_Step5.points_Vect3[(int)data.G3_km-1] - Ballon_Green_3.transform.position;
                Ballon_Green_3.transform.rotation = Quaternion.LookRotation(direction3);
            }

            if(data.PD1_km != 0)
            {
                Ballon_PD_1.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km].y,(float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km].z);
                Vector3 direction = Detail_Career_Step5.points_Vect3[(int)data.PD1_km-1] - Ballon_PD_1.transform.position;
                Ballon_PD_1.transform.rotation = Quaternion.LookRotation(direction);
            }

            if(data.PD2_km != 0)
            {
                Ballon_PD_2.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km].y,(float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[(int)data.PD2_km-1] - Ballon_PD_2.transform.position;
                Ballon_PD_2.transform.rotation = Quaternion.LookRotation(direction2);
            }

            if(data.PD3_km != 0)
            {
                Ballon_PD_3.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km].y,(float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km].z);
                Vector3 direction3 = Detail_Career_Step5.points_Vect3[(int)data.PD3_km-1] - Ballon_PD_3.transform.position;
                Ballon_PD_3.transform.rotation = Quaternion.LookRotation(direction3);
            }
        }
        Placement_Cubes_Green_PD();

    }

    /// <summary>
    /// Handles each non-zero index km the same way. An end cube goes five points past the balloon,
    /// facing back toward it. A start cube goes 300 points before the balloon, facing forward, so
    /// km must be at least 300. A barrier run starts at km+5, tagged 1 to 6 for G1, G2, G3, PD1,
    /// PD2 and PD3.
    /// </summary>
    void Placement_Cubes_Green_PD()
    {
        foreach (Data_Race_Ballons data in List_Data_Race_Ballons)
        {

            if(data.G1_km != 0)
            {
                // With G1_km 2000, Cube_G1 is at index 2005 looking toward 2004, and Cube_G1_Start
                // is at 1700 looking toward 1701.
                Cube_G1.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G1_km + 5].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G1_km + 5].y,(float)Detail_Career_Step5.points_Vect3[(int)data.G1_km + 5].z);
                Vector3 direction = Detail_Career_Step5.points_Vect3[(int)data.G1_km + 4] - Cube_G1.transform.position;
                Cube_G1.transform.rotation = Quaternion.LookRotation(direction);

                Cube_G1_Start.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G1_km-300].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G1_km-300].y,(float)Detail_Career_Step5.points_Vect3[(int)data.G1_km-300].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[(int)data.G1_km-299] - Cube_G1_Start.transform.position;
                Cube_G1_Start.transform.rotation = Quaternion.LookRotation(direction2);

                // The barrier run steps backward from km+5, so it lines the stretch leading up to
                // the cube rather than the one after it.
                PlacementBarrieres_Green_PD((int)data.G1_km+5,1);
            }         

            if(data.G2_km != 0)
            {
                Cube_G2.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G2_km + 5].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G2_km + 5].y,(float)Detail_Career_Step5.points_Vect3[(int)data.G2_km + 5].z);
                Vector3 direction = Detail_Career_Step5.points_Vect3[(int)data.G2_km + 4] - Cube_G2.transform.position;
                Cube_G2.transform.rotation = Quaternion.LookRotation(direction);

                Cube_G2_Start.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G2_km-300].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G2_km-300].y,(float)Detail_Career_Step5.points_Vect3[(int)data.G2_km-300].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[(int)data.G2_km-299] - Cube_G2_Start.transform.position;
                Cube_G2_Start.transform.rotation = Quaternion.LookRotation(direction2);

                PlacementBarrieres_Green_PD((int)data.G2_km+5,2);
            }

            
            if(data.G3_km != 0)
            {
                Cube_G3.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G3_km + 5].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G3_km + 5].y, (float)Detail_Career_Step5.points_Vect3[(int)data.G3_km + 5].z);
                Vector3 direction = Detail_Career_Step5.points_Vect3[(int)data.G3_km + 4] - Cube_G3.transform.position;
                Cube_G3.transform.rotation = Quaternion.LookRotation(direction);

                Cube_G3_Start.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.G3_km-300].x,(float)Detail_Career_Step5.points_Vect3[(int)data.G3_km-300].y,(float)Detail_Career_Step5.points_Vect3[(int)data.G3_km-300].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[(int)data.G3_km-299] - Cube_G3_Start.transform.position;
                Cube_G3_Start.transform.rotation = Quaternion.LookRotation(direction2);

                PlacementBarrieres_Green_PD((int)data.G3_km+5,3);
            }

            // Si il n'y a aps de GREEN 3 alors on met par défaut le point au 2ème moniment de la montée de fin de parcours
            else
            {
                // Cube_G3 takes the same index and heading as Cube_Arrivee, and barrier group 3
                // starts from that point.
                Cube_G3.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].x,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].y,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-44] - Cube_G3.transform.position;
                Cube_G3.transform.rotation = Quaternion.LookRotation(direction2);

                PlacementBarrieres_Green_PD(Detail_Career_Step5.points_Vect3.Length-45,3);
            }

            if(data.PD1_km != 0)
            {
                Cube_PD1.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km + 5].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km + 5].y,(float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km + 5].z);
                Vector3 direction = Detail_Career_Step5.points_Vect3[(int)data.PD1_km + 4] - Cube_PD1.transform.position;
                Cube_PD1.transform.rotation = Quaternion.LookRotation(direction);

                Cube_PD1_Start.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km-300].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km-300].y,(float)Detail_Career_Step5.points_Vect3[(int)data.PD1_km-300].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[(int)data.PD1_km-299] - Cube_PD1_Start.transform.position;
                Cube_PD1_Start.transform.rotation = Quaternion.LookRotation(direction2);

                PlacementBarrieres_Green_PD((int)data.PD1_km+5,4);
            }

            
            if(data.PD2_km != 0)
            {
                Cube_PD2.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km + 5].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km + 5].y,(float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km + 5].z);
                Vector3 direction = Detail_Career_Step5.points_Vect3[(int)data.PD2_km + 4] - Cube_PD2.transform.position;
                Cube_PD2.transform.rotation = Quaternion.LookRotation(direction);

                Cube_PD2_Start.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km-300].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km-300].y,(float)Detail_Career_Step5.points_Vect3[(int)data.PD2_km-300].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[(int)data.PD2_km-299] - Cube_PD2_Start.transform.position;
                Cube_PD2_Start.transform.rotation = Quaternion.LookRotation(direction2);

                PlacementBarrieres_Green_PD((int)data.PD2_km+5,5);
            }

            if(data.PD3_km != 0)
            {
                Cube_PD3.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km + 5].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km + 5].y, (float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km + 5].z);
                Vector3 direction = Detail_Career_Step5.points_Vect3[(int)data.PD3_km + 4] - Cube_PD3.transform.position;
                Cube_PD3.transform.rotation = Quaternion.LookRotation(direction);

                Cube_PD3_Start.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km-300].x,(float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km-300].y,(float)Detail_Career_Step5.points_Vect3[(int)data.PD3_km-300].z);
                Vector3 direction2 = Detail_Career_Step5.points_Vect3[(int)data.PD3_km-299] - Cube_PD3_Start.transform.position;
                Cube_PD3_Start.transform.rotation = Quaternion.LookRotation(direction2);

                PlacementBarrieres_Green_PD((int)data.PD3_km+5,6);
            }

            // Si il n'y a pas de PD 3 place par défaut le sprint à l'avant denière montée de la course
            else
            {
                // Cube_PD3 also lands on Cube_Arrivee's index, and barrier group 6 starts from
                // that point.
                Cube_PD3.transform.position = new Vector3((float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].x,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].y,(float)Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-45].z);
                Vector3 direction3 = Detail_Career_Step5.points_Vect3[Detail_Career_Step5.points_Vect3.Length-44] - Cube_PD3.transform.position;
                Cube_PD3.transform.rotation = Quaternion.LookRotation(direction3);

                PlacementBarrieres_Green_PD(Detail_Career_Step5.points_Vect3.Length-45,6);
            
            }

            // Taken with the two else branches, the finish stretch from Length-45 gets group 3
            // barriers in every case except G3 set with PD3 zero, and group 6 barriers whenever
            // PD3 is zero. It therefore always gets at least one run.
            if(data.PD3_km != 0 && data.G3_km != 0)
            {
                PlacementBarrieres_Green_PD(Detail_Career_Step5.points_Vect3.Length-45,3);
            }
        }
    }


    // Fonction pour placer les barrières des GREEN et des PD
    void PlacementBarrieres_Green_PD(int km, int ballon)
    {
        // x_d and y_d are the right barrier's x and z, and x_g and y_g the left barrier's. The
        // names say y but they feed the z coordinate.
        float x_d = 0, y_d = 0, x_g = 0, y_g = 0;
        float distance_x, distance_y;

        // count numbers the barriers within one call: right ones get odd names B_1 to B_99 and
        // left ones even names B_2 to B_100. It restarts on every call, so different groups reuse
        // the same names.
        int count = 1;

        // Fifty iterations each place one pair and move km back by 3. The last pair therefore
        // reads indices km-147 and km-148, so km must be at least 148 on entry.
        for (int i=0; i<50; i++){

            // distance_x and distance_y are the shares, in percent, of |dx| and |dz| in |dx|+|dz|
            // for the segment from km-1 to km, so they add up to 100. If the two points share x
            // and z, both are 0/0 and so NaN.
            distance_x = Mathf.Abs((float)Detail_Career_Step5.points_Vect3[km].x - (float)Detail_Career_Step5.points_Vect3[km-1].x)/(Mathf.Abs((float)Detail_Career_Step5.points_Vect3[km].x - (float)Detail_Career_Step5.points_Vect3[km-1].x) + Mathf.Abs((float)Detail_Career_Step5.points_Vect3[km].z - (float)Detail_Career_Step5.points_Vect3[km-1].z))*100;
            distance_y = Mathf.Abs((float)Detail_Career_Step5.points_Vect3[km].z - (float)Detail_Career_Step5.points_Vect3[km-1].z)/(Mathf.Abs((float)Detail_Career_Step5.points_Vect3[km].x - (float)Detail_Career_Step5.points_Vect3[km-1].x) + Mathf.Abs((float)Detail_Career_Step5.points_Vect3[km].z - (float)Detail_Career_Step5.points_Vect3[km-1].z))*100;

            // The right barrier is offset from point km-1 by 4.5 times (dz, -dx)/(|dx|+|dz|).
            // Example: km-1 at (0,0) and km at (3,4) in x,z give shares of 42.86 and 57.14, so x_d
            // = 2.57 and y_d = -1.93. The offset is 4.5 on an axis-aligned segment and about 3.18
            // at 45 degrees, because it divides by |dx|+|dz| rather than the true length.
            if((float)Detail_Career_Step5.points_Vect3[km].z - (float)Detail_Career_Step5.points_Vect3[km-1].z >=0)
            {
                x_d =(float)Detail_Career_Step5.points_Vect3[km-1].x + (float)(4.5 * distance_y)/100;
            }
            if((float)Detail_Career_Step5.points_Vect3[km].z - (float)Detail_Career_Step5.points_Vect3[km-1].z < 0)
            {
                x_d =(float)Detail_Career_Step5.points_Vect3[km-1].x - (float)(4.5 * distance_y)/100;
            }

            if((float)Detail_Career_Step5.points_Vect3[km].x - (float)Detail_Career_Step5.points_Vect3[km-1].x>=0)
            {
                y_d =(float)Detail_Career_Step5.points_Vect3[km-1].z - (float)(4.5 * distance_x)/100;
            }
            if((float)Detail_Career_Step5.points_Vect3[km].x - (float)Detail_Career_Step5.points_Vect3[km-1].x<0)
            {
                y_d =(float)Detail_Career_Step5.points_Vect3[km-1].z + (float)(4.5 * distance_x)/100;
            }

            // Both barriers of a pair take the height of point km, even the right one whose x and
            // z come from km-1.
            float y_couleur = Detail_Career_Step5.points_Vect3[km].y;

            Vector3 echelle = new Vector3(0f, 0f, 0f);

            // Each barrier is a new instance of B1 placed in world coordinates. Parenting comes
            // only at the end of the iteration, and SetParent keeps the world position by default.
            GameObject newBarriere_d = Instantiate(B1, new Vector3((float)x_d, y_couleur, y_d), Quaternion.identity);
            newBarriere_d.transform.localScale += echelle;

            //Déterminer la direction de la barrière en regardant un point suivant
            Vector3 vecteur_direction = (Detail_Career_Step5.points_Vect3[km] - Detail_Career_Step5.points_Vect3[km-1]).normalized;

            //récuperer la direction vers laquelle la barrière doit regarder dans l'espace
            Vector3 down = Vector3.Cross(Vector3.Cross(Vector3.up, vecteur_direction), vecteur_direction).normalized;
            // down is perpendicular to the segment and points below it, so the barrier's forward
            // follows the segment and it tilts with the slope. For a segment along +z, down works
            // out to (0,-1,0).
            Quaternion rotation = Quaternion.LookRotation(vecteur_direction, down);

            // The correction is multiplied on the right, so it turns the barrier in its own local
            // frame after the alignment above.
            Quaternion rotation_correction = Quaternion.Euler(180,90,0);
            newBarriere_d.transform.rotation = rotation * rotation_correction;

            newBarriere_d.name = "B_"+count;
            
            count++;

            // The left barrier mirrors the right but starts from point km, with an offset of 4.5
            // times (-dz, dx)/(|dx|+|dz|). In the same example, x_g = 3 - 2.57 = 0.43 and y_g = 4
            // + 1.93 = 5.93.
            if((float)Detail_Career_Step5.points_Vect3[km].z - (float)Detail_Career_Step5.points_Vect3[km-1].z >=0)
            {
                x_g =(float)Detail_Career_Step5.points_Vect3[km].x - (float)(4.5 * distance_y)/100;
            }
            if((float)Detail_Career_Step5.points_Vect3[km].z - (float)Detail_Career_Step5.points_Vect3[km-1].z < 0)
            {
                x_g =(float)Detail_Career_Step5.points_Vect3[km].x + (float)(4.5 * distance_y)/100;
            }

            if((float)Detail_Career_Step5.points_Vect3[km].x - (float)Detail_Career_Step5.points_Vect3[km-1].x>=0)
            {
                y_g =(float)Detail_Career_Step5.points_Vect3[km].z + (float)(4.5 * distance_x)/100;
            }
            if((float)Detail_Career_Step5.points_Vect3[km].x - (float)Detail_Career_Step5.points_Vect3[km-1].x<0)
            {
                y_g =(float)Detail_Career_Step5.points_Vect3[km].z - (float)(4.5 * distance_x)/100;
            }

            GameObject newBarriere_g = Instantiate(B1, new Vector3((float)x_g, y_couleur, y_g), Quaternion.identity);
            newBarriere_g.transform.localScale += echelle;
            Vector3 vecteur_direction2 = (Detail_Career_Step5.points_Vect3[km] - Detail_Career_Step5.points_Vect3[km-1]).normalized;

            //récuperer la direction vers laquelle la barrière doit regarder dans l'espace
            Vector3 down2 = Vector3.Cross(Vector3.Cross(Vector3.up, vecteur_direction2), vecteur_direction2).normalized;
            Quaternion rotation2 = Quaternion.LookRotation(vecteur_direction2, down2);
            Quaternion rotation_correction2 = Quaternion.Euler(180,90,0);
            newBarriere_g.transform.rotation = rotation2 * rotation_correction2;

            newBarriere_g.name = "B_"+count;

            // ballon picks the parent group: 1 to 3 are the greens and 4 to 6 the PD groups. Any
            // other value leaves the pair at the scene root.
            if (ballon == 1)
            {
                newBarriere_d.transform.SetParent(Barrieres_G1.transform);
                newBarriere_g.transform.SetParent(Barrieres_G1.transform);
            }

            if (ballon == 2)
            {
                newBarriere_d.transform.SetParent(Barrieres_G2.transform);
                newBarriere_g.transform.SetParent(Barrieres_G2.transform);
            }

            if (ballon == 3)
            {
                newBarriere_d.transform.SetParent(Barrieres_G3.transform);
                newBarriere_g.transform.SetParent(Barrieres_G3.transform);
            }

            if (ballon == 4)
            {
                newBarriere_d.transform.SetParent(Barrieres_PD1.transform);
                newBarriere_g.transform.SetParent(Barrieres_PD1.transform);
            }

            if (ballon == 5)
            {
                newBarriere_d.transform.SetParent(Barrieres_PD2.transform);
                newBarriere_g.transform.SetParent(Barrieres_PD2.transform);
            }

            if (ballon == 6)
            {
                newBarriere_d.transform.SetParent(Barrieres_PD3.transform);
                newBarriere_g.transform.SetParent(Barrieres_PD3.transform);
            }

            count++;
            // Stepping back 3 indices per pair makes the run trail behind its start: a run
            // starting at 2005 places its last pair at 1858.
            km-=3;
        }
    }


    private void Data_Terrain()
    {
    }

    /// <summary>
    /// Clears grass around every object in Point on terrain tile T_k, a child of ter, then writes
    /// the four detail arrays back to that tile. Each point's offset from the tile position is
    /// converted at 512 cells per 1000 units. A square of cells around that spot is then set to 0
    /// in details0 to details3, indexed [z cell, x cell].
    /// </summary>
    void RemoveGrass(int k){

        float posA = 0;
        float posB = 0;

        // 3.84 cells is the half-width of the cleared square, which at 512 cells per 1000 units
        // comes to 7.5 units.
        posA = 3.84f;
        posB = 3.84f;

        for (int i=0; i<Point.Count ; i++)
        {
            Vector3 positionD;
            positionD = new Vector3(0f,0f,0f);

            float x = Point[i].transform.position.x-ter.transform.Find("T_"+k).gameObject.GetComponent<Terrain>().transform.position.x;
            float z = Point[i].transform.position.z-ter.transform.Find("T_"+k).gameObject.GetComponent<Terrain>().transform.position.z;

            // Example: a point 200 units along x from the tile origin maps to cell 102.4. The loop
            // then covers q from 98 to 106, nine columns, and rows work the same way.
            positionD.x = (float)((x*512)/1000);
            positionD.z = (float)((z*512)/1000);

            for (int q=(int)(positionD.x - posA); q< positionD.x + posA; q++)
            {
                for (int s=(int)(positionD.z - posB); s < positionD.z + posB; s++)
                {
                    // Only indices 1 to 511 are written, so points off this tile clear nothing,
                    // and points near its edge clear only the cells that fall inside.
                    if(q>0 && q<512 && s>0 && s<512)
                    {
                        details0[s, q] = 0;
                        details1[s, q] = 0;
                        details2[s, q] = 0;
                        details3[s, q] = 0;
                    }
                }
            }
        }

        // On tile 1 only, a wider square of plus or minus 25 cells (about 49 units either way)
        // around Point[0] is also cleared, so Point must not be empty.
        if(k==1){
            Vector3 positionD;
            positionD = new Vector3(0f,0f,0f);

            float x = Point[0].transform.position.x-ter.transform.Find("T_"+1).gameObject.GetComponent<Terrain>().transform.position.x;
            float z = Point[0].transform.position.z-ter.transform.Find("T_"+1).gameObject.GetComponent<Terrain>().transform.position.z;

            positionD.x = (float)((x*512)/1000);
            positionD.z = (float)((z*512)/1000);

            for (int q=(int)(positionD.x - 25); q< positionD.x + 25; q++)
            {
                for (int s=(int)(positionD.z - 25); s < positionD.z + 25; s++)
                {
                    if(q>0 && q<512 && s>0 && s<512)
                    {
                        details0[s, q] = 0;
                        details1[s, q] = 0;
                        details2[s, q] = 0;
                        details3[s, q] = 0;
                    }
                }
            }
        }

        // The arrays are fields and nothing here refills them, so cells zeroed by an earlier call
        // stay zero in what this call writes to tile k. Each write starts at detail cell (0,0).
        ter.transform.Find("T_"+k).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 0, details0);
        ter.transform.Find("T_"+k).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 1, details1);
        ter.transform.Find("T_"+k).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 2, details2);
        ter.transform.Find("T_"+k).gameObject.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 3, details3);
    }

    /// <summary>
    /// Writes a 1000 by 1000 block of zeros into detail layers 0 and 1 of tData, starting at cell
    /// (0,0). Layers 2 and 3 are left as they are.
    /// </summary>
    void RemoveGrassAll()
    {
        int[,] detailLayer = new int[1000,1000];
        for (int i=0; i<1000; i++)
        {
            for (int j=0; j<1000; j++)
            {
                detailLayer[i,j]=0;
            }
        }
        tData.SetDetailLayer(0, 0, 0, detailLayer);
        tData.SetDetailLayer(0, 0, 1, detailLayer);
    }


}
