/*
 * Places and recycles roadside dressing (supporters, bushes, parked cars and several sets of
 * signs) along the track point array points_Vect3, using waypoinIndex_Cyclist as the rider's
 * position on it. The Initialiser methods copy the children of container Transforms into lists, so
 * they must run before the movers that index those lists. Each Deplacer method works on a fixed
 * pool: once the rider has passed an object's stored index by a margin, it picks a new index
 * ahead, sets the object's active state, puts it beside the road across the local segment and
 * writes the new index to a static position list. The two PlacementPanneaux_Infos methods instead
 * place 15 pairs of signs at once, stepping back from a given index.
 */
using System;
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Filled by InitialiserSupporters and indexed in step with supporterPositions;
    /// DeplacerSupporters reads slots 0 to 98, so it needs at least 99 entries.
    /// </summary>
    private List<Transform> supporters = new List<Transform>();
    /// <summary>
    /// DeplacerBushes reads slots 0 to 29 of this list.
    /// </summary>
    private List<Transform> bushes = new List<Transform>();
    /// <summary>
    /// DeplacerVoituresS reads slots 0 to 5 of this list.
    /// </summary>
    private List<Transform> voituresS = new List<Transform>();
    /// <summary>
    /// DeplacerPanneaux reads slots 0 to 36 of this list.
    /// </summary>
    private List<Transform> panneaux = new List<Transform>();
    /// <summary>
    /// DeplacerPanneauxS bounds its loop by this count, so while the list is empty that mover does
    /// nothing.
    /// </summary>
    private List<Transform> panneauxS = new List<Transform>();
    /// <summary>
    /// Read at indices 0 to 29 by PlacementPanneaux_Infos_sprint: even slots take one side of the
    /// road, odd slots the other.
    /// </summary>
    private List<Transform> panneaux_infos_sprint = new List<Transform>();
    private List<Transform> panneaux_infos_montagne = new List<Transform>();
    /// <summary>
    /// Ranges whose debut_km and fin_km are multiplied by 1000 and compared with the waypoint
    /// index. For example, debut_km 2 and fin_km 3.5 cover indices 2000 to 3500 inclusive, where
    /// supporters and signs are packed densely and always shown.
    /// </summary>
    public static List<Data_Race_Complement> List_Data_Race_Complement = new List<Data_Race_Complement>();
    /// <summary>
    /// Waypoint index at which each supporter was last placed, slot i pairing with supporters[i].
    /// Being static, these lists are shared by every instance of the class and keep their contents
    /// after the component is destroyed.
    /// </summary>
    public static List<int> supporterPositions = new List<int>();
    /// <summary>
    /// Last placed index of each bush, slot i pairing with bushes[i].
    /// </summary>
    public static List<int> bushesPositions = new List<int>();
    /// <summary>
    /// Last placed index of each parked car, slot i pairing with voituresS[i].
    /// </summary>
    public static List<int> voituresSPositions = new List<int>();
    /// <summary>
    /// Last placed index of each sign, slot i pairing with panneaux[i].
    /// </summary>
    public static List<int> panneauxPositions = new List<int>();
    /// <summary>
    /// Last placed index of each sign in panneauxS; DeplacerPanneauxS reads no further than the
    /// shorter of the two lists.
    /// </summary>
    public static List<int> panneauxSPositions = new List<int>();
    


    /// <summary>
    /// Places 15 pairs of signs on the segments ending at km, km-20, ..., km-280, one sign on each
    /// side of the road. It needs km &lt; points_Vect3.Length and km-280 &gt;= 1, because the last
    /// pass reads points_Vect3[km-281]. For example, km 1000 places pairs on segments 999→1000 down
    /// to 719→720.
    /// </summary>
    private void PlacementPanneaux_Infos_sprint(int km)
    {
        // Walking index, moved 20 points back after each pair.
        int k = km;
        float x1 = 0;
        float z1 = 0;

        float x2 = 0;
        float z2 = 0;

        // i also advances inside the body, so each pass consumes two slots and the loop runs 15
        // times.
        for (int i = 0; i < 30; i += 1)
        {
            // Lmin and rmin are the shares, in percent, of |dx| and |dz| in |dx|+|dz| for the
            // segment k-1→k. With dx=3 and dz=4 they are about 42.86 and 57.14. Consecutive points
            // must differ in x or z, since that sum is the divisor.
            var Lmin = Mathf.Abs(points_Vect3[k].x - points_Vect3[k - 1].x) / (Mathf.Abs(points_Vect3[k].x - points_Vect3[k - 1].x) + Mathf.Abs(points_Vect3[k].z - points_Vect3[k - 1].z)) * 100;
            var rmin = (Mathf.Abs(points_Vect3[k].z - points_Vect3[k - 1].z) / (Mathf.Abs(points_Vect3[k].x - points_Vect3[k - 1].x) + Mathf.Abs(points_Vect3[k].z - points_Vect3[k - 1].z)) * 100);

            // These four tests add (dz, -dx)*4/(|dx|+|dz|) to the previous point, a horizontal
            // offset across the segment. For dx=3 and dz=4 this gives (+2.286, -1.714): its dot
            // product with (3, 4) is 0, and its length is 2.857. The length ranges from about 2.83
            // on diagonals to 4 on axis-aligned segments.
            if ((points_Vect3[k].z - points_Vect3[k - 1].z) >= 0)
            {
                x1 = points_Vect3[k - 1].x + (4 * rmin) / 100;
            }
            if ((points_Vect3[k].z - points_Vect3[k - 1].z) < 0)
            {
                x1 = points_Vect3[k - 1].x - (4 * rmin) / 100;
            }
            if (points_Vect3[k].x - points_Vect3[k - 1].x >= 0)
            {
                z1 = points_Vect3[k - 1].z - (4 * Lmin) / 100;
            }
            if (points_Vect3[k].x - points_Vect3[k - 1].x < 0)
            {
                z1 = points_Vect3[k - 1].z + (4 * Lmin) / 100;
            }

            // The mirror offset (-dz, dx)*4/(|dx|+|dz|) is applied from point k, putting the
            // second sign on the other side of the road.
            if ((points_Vect3[k].z - points_Vect3[k - 1].z) >= 0)
            {
                x2 = points_Vect3[k].x - (4 * rmin) / 100;
            }
            if ((points_Vect3[k].z - points_Vect3[k - 1].z) < 0)
            {
                x2 = points_Vect3[k].x + (4 * rmin) / 100;
            }
            if (points_Vect3[k].x - points_Vect3[k - 1].x >= 0)
            {
                z2 = points_Vect3[k].z + (4 * Lmin) / 100;
            }
            if (points_Vect3[k].x - points_Vect3[k - 1].x < 0)
            {
                z2 = points_Vect3[k].z - (4 * Lmin) / 100;
            }
            // Both signs use the height of point k, including the first one, which is offset from
            // k-1. Each is raised by 1.13.
            float y = points_Vect3[k].y;

            var panneau_sprint = panneaux_infos_sprint[i];
            panneau_sprint.position = new Vector3(x1, y + 1.13f, z1);
            Vector3 direction_panneau = (points_Vect3[k] - points_Vect3[k - 1]).normalized;
            // On a level segment this vector is -up, so LookRotation yields an upside-down frame
            // facing along the road. The Euler(180, -40, 0) term is then applied in that local
            // frame.
            var bitangent_panneau = Vector3.Cross(Vector3.Cross(Vector3.up, direction_panneau), direction_panneau).normalized;
            float angle_panneau = 180;
            float angleZ_panneau = -40;
            Quaternion rotation_panneau = Quaternion.Euler(angle_panneau, angleZ_panneau, 0);
            Quaternion panneauRotation = Quaternion.LookRotation(direction_panneau, bitangent_panneau) * rotation_panneau;
            panneau_sprint.transform.rotation = panneauRotation;
            // The second sign of the pair goes in the next slot, with yaw +40 instead of -40.
            i++;
            panneau_sprint = panneaux_infos_sprint[i];
            panneau_sprint.position = new Vector3(x2, y + 1.13f, z2);
            direction_panneau = (points_Vect3[k] - points_Vect3[k - 1]).normalized;
            bitangent_panneau = Vector3.Cross(Vector3.Cross(Vector3.up, direction_panneau), direction_panneau).normalized;
            angle_panneau = 180;
            angleZ_panneau = 40;
            rotation_panneau = Quaternion.Euler(angle_panneau, angleZ_panneau, 0);
            panneauRotation = Quaternion.LookRotation(direction_panneau, bitangent_panneau) * rotation_panneau;
            panneau_sprint.transform.rotation = panneauRotation;
            // Next pair 20 points back toward the start.
            k -= 20;
        }
    }

    /// <summary>
    /// Identical geometry to PlacementPanneaux_Infos_sprint (15 pairs, 4 across, raised 1.13, yaw
    /// ∓40) but it writes panneaux_infos_montagne. It has the same precondition: km-280 &gt;= 1 and
    /// km &lt; points_Vect3.Length.
    /// </summary>
    private void PlacementPanneaux_Infos_montagne(int km)
    {
        int k = km;
        float x1 = 0;
        float z1 = 0;

        float x2 = 0;
        float z2 = 0;

        for (int i = 0; i < 30; i += 1)
        {
            var Lmin = Mathf.Abs(points_Vect3[k].x - points_Vect3[k - 1].x) / (Mathf.Abs(points_Vect3[k].x - points_Vect3[k - 1].x) + Mathf.Abs(points_Vect3[k].z - points_Vect3[k - 1].z)) * 100;
            var rmin = (Mathf.Abs(points_Vect3[k].z - points_Vect3[k - 1].z) / (Mathf.Abs(points_Vect3[k].x - points_Vect3[k - 1].x) + Mathf.Abs(points_Vect3[k].z - points_Vect3[k - 1].z)) * 100);

            if ((points_Vect3[k].z - points_Vect3[k - 1].z) >= 0)
            {
                x1 = points_Vect3[k - 1].x + (4 * rmin) / 100;
            }
            if ((points_Vect3[k].z - points_Vect3[k - 1].z) < 0)
            {
                x1 = points_Vect3[k - 1].x - (4 * rmin) / 100;
            }
            if (points_Vect3[k].x - points_Vect3[k - 1].x >= 0)
            {
                z1 = points_Vect3[k - 1].z - (4 * Lmin) / 100;
            }
            if (points_Vect3[k].x - points_Vect3[k - 1].x < 0)
            {
                z1 = points_Vect3[k - 1].z + (4 * Lmin) / 100;
            }

            if ((points_Vect3[k].z - points_Vect3[k - 1].z) >= 0)
            {
                x2 = points_Vect3[k].x - (4 * rmin) / 100;
            }
            if ((points_Vect3[k].z - points_Vect3[k - 1].z) < 0)
            {
                x2 = points_Vect3[k].x + (4 * rmin) / 100;
            }
            if (points_Vect3[k].x - points_Vect3[k - 1].x >= 0)
            {
                z2 = points_Vect3[k].z + (4 * Lmin) / 100;
            }
            if (points_Vect3[k].x - points_Vect3[k - 1].x < 0)
            {
                z2 = points_Vect3[k].z - (4 * Lmin) / 100;
            }
            float y = points_Vect3[k].y;

            // The local keeps the name panneau_sprint but holds an entry of
            // panneaux_infos_montagne.
            var panneau_sprint = panneaux_infos_montagne[i];
            panneau_sprint.position = new Vector3(x1, y + 1.13f, z1);
            Vector3 direction_panneau = (points_Vect3[k] - points_Vect3[k - 1]).normalized;
            var bitangent_panneau = Vector3.Cross(Vector3.Cross(Vector3.up, direction_panneau), direction_panneau).normalized;
            float angle_panneau = 180;
            float angleZ_panneau = -40;
            Quaternion rotation_panneau = Quaternion.Euler(angle_panneau, angleZ_panneau, 0);
            Quaternion panneauRotation = Quaternion.LookRotation(direction_panneau, bitangent_panneau) * rotation_panneau;
            panneau_sprint.transform.rotation = panneauRotation;
            // Odd slot for the opposite side of the pair.
            i++;
            panneau_sprint = panneaux_infos_montagne[i];
            panneau_sprint.position = new Vector3(x2, y + 1.13f, z2);
            direction_panneau = (points_Vect3[k] - points_Vect3[k - 1]).normalized;
            bitangent_panneau = Vector3.Cross(Vector3.Cross(Vector3.up, direction_panneau), direction_panneau).normalized;
            angle_panneau = 180;
            angleZ_panneau = 40;
            rotation_panneau = Quaternion.Euler(angle_panneau, angleZ_panneau, 0);
            panneauRotation = Quaternion.LookRotation(direction_panneau, bitangent_panneau) * rotation_panneau;
            panneau_sprint.transform.rotation = panneauRotation;
            // Steps 20 points back for the next pair.
            k -= 20;
        }
    }

    /// <summary>
    /// Appends each direct child of GO_supporters in sibling order, so child i becomes
    /// supporters[i]. The list is never cleared, so calling this a second time adds every child
    /// again.
    /// </summary>
    private void InitialiserSupporters()
    {
        foreach (Transform child in GO_supporters)
        {
            supporters.Add(child);
        }
    }

    /// <summary>
    /// Recycles the 99 supporters. A supporter is moved once the rider is more than 50 points past
    /// its stored index. It is placed 151 to 159 points ahead, or 151 to 152 inside race windows
    /// and complement ranges, where it is also always shown. Position changes and SetActive go
    /// through different references: supporters[i] and the i-th child of go_supporters.
    /// </summary>
    private void DeplacerSupporters()
    {
        float x1 = 0;
        float z1 = 0;

        float x2 = 0;
        float z2 = 0;
        for (int i = 0; i < 99; i++)
        {
            // For example, a stored index of 4940 triggers once waypoinIndex_Cyclist reaches 4991.
            if (waypoinIndex_Cyclist > supporterPositions[i] + 50)
            {
                int choice = 0;
                // The first entry of List_Data_Race_Ballons must exist. The windows cover the 400
                // indices before PD1_km, PD2_km, G1_km and G2_km, and the 1500 before PD3_km and
                // G3_km, comparing those values directly with the waypoint index.
                if ((waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD1_km - 400 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD1_km) 
                || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD2_km - 400 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD2_km) 
                || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD3_km - 1500 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD3_km) 
                || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G1_km - 400 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G1_km) 
                || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G2_km - 400 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G2_km) 
                || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G3_km - 1500 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G3_km))
                {
                    // Random.Range with int arguments excludes the maximum, so this adds 1 or 2.
                    // Supporters are packed at 151 to 152 points ahead and forced visible.
                    choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(1, 3);
                    go_supporters.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    // Outside the windows the new index is 151 to 159 points ahead.
                    choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(1, 10);
                    // A complement range covering the current index overrides that spread with the
                    // dense 151 to 152 and forces the supporter visible.
                    if (List_Data_Race_Complement.FirstOrDefault(d => waypoinIndex_Cyclist >= d.debut_km * 1000 && waypoinIndex_Cyclist <= d.fin_km * 1000) != null)
                    {
                        choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(1, 3);
                        go_supporters.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    else if (UnityEngine.Random.Range(0, 20) == 0)
                    {
                        go_supporters.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        go_supporters.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                    
                
                // choice is at least 151 whenever the index is non-negative, so choice-1 is valid.
                // Past the end of the track the stored index is not updated, which means the
                // active state is rolled again on every later call.
                if (choice >= 0 && choice < points_Vect3.Length)
                {
                    var Lmin = Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) / (Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) + Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z)) * 100;
                    var rmin = (Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z) / (Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) + Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z)) * 100);
                    // rdm starts at 0 or 1 and becomes 3.5, 4.5 or 5.5. 4.5 occurs half the time
                    // (from 0 either way), and 3.5 and 5.5 a quarter each.
                    float rdm = UnityEngine.Random.Range(0, 2);
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        rdm = 4.5f - rdm;
                    }
                    else
                    {
                        rdm = 4.5f + rdm;
                    }

                    // Same perpendicular offset as the info signs, scaled by rdm instead of 4:
                    // (dz, -dx)*rdm/(|dx|+|dz|) from the previous point, or its mirror from this
                    // point.
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) >= 0)
                    {
                        x1 = points_Vect3[choice - 1].x + (rdm * rmin) / 100;
                    }
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) < 0)
                    {
                        x1 = points_Vect3[choice - 1].x - (rdm * rmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x >= 0)
                    {
                        z1 = points_Vect3[choice - 1].z - (rdm * Lmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x < 0)
                    {
                        z1 = points_Vect3[choice - 1].z + (rdm * Lmin) / 100;
                    }

                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) >= 0)
                    {
                        x2 = points_Vect3[choice].x - (rdm * rmin) / 100;
                    }
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) < 0)
                    {
                        x2 = points_Vect3[choice].x + (rdm * rmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x >= 0)
                    {
                        z2 = points_Vect3[choice].z + (rdm * Lmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x < 0)
                    {
                        z2 = points_Vect3[choice].z - (rdm * Lmin) / 100;
                    }
                    // Supporters stand at the track point's height with no vertical offset.
                    float y = points_Vect3[choice].y;

                    var supporter = supporters[i];

                    // Fair coin for the side of the road.
                    if (UnityEngine.Random.Range(0, 2) == 0)
                         supporter.position = new Vector3(x1, y, z1);
                    else
                         supporter.position = new Vector3(x2, y, z2);

                    // Recording the new index sets the next trigger at choice+50.
                    supporterPositions[i] = choice;
                }
            }
        }
    }

    
    


    /// <summary>
    /// Appends the children of GO_bushes in sibling order for DeplacerBushes, never clearing the
    /// list first.
    /// </summary>
    private void InitialiserBushes()
    {
        foreach (Transform child in GO_bushes)
        {
            bushes.Add(child); 
        }
       
    }

    /// <summary>
    /// Appends the children of GO_voituresS in sibling order for DeplacerVoituresS.
    /// </summary>
    private void InitialiserVoituresS()
    {
        foreach (Transform child in GO_voituresS)
        {
            voituresS.Add(child);
        }
    }

    /// <summary>
    /// Appends the children of GO_panneaux in sibling order for DeplacerPanneaux.
    /// </summary>
    private void InitialiserPanneaux()
    {
        foreach (Transform child in GO_panneaux)
        {
            panneaux.Add(child);
        }
    }

    /// <summary>
    /// Appends the children of GO_panneauxS in sibling order; DeplacerPanneauxS reads no further
    /// than this count.
    /// </summary>
    private void InitialiserPanneauxS()
    {
        foreach (Transform child in GO_panneauxS)
        {
            panneauxS.Add(child);
        }
    }
    
    /// <summary>
    /// Recycles the 30 bushes with the same 50-point trigger and 151 to 159 look-ahead as the
    /// supporters. It has no race windows, shows each bush 1 time in 5, and keeps bushes at 4.5 or
    /// 5.5 across rather than 3.5.
    /// </summary>
    private void DeplacerBushes()
    {
        float x1 = 0;
        float z1 = 0;

        float x2 = 0;
        float z2 = 0;
        // Thirty slots, so bushes, bushesPositions and the children of go_bushes each need at
        // least 30 entries.
        for (int i = 0; i < 30; i++)
        {
            if (waypoinIndex_Cyclist > bushesPositions[i] + 50)
            {
                int choice = 0;
                choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(1, 10);
                // Range(0,5)==0 makes each bush visible with a chance of 1 in 5 at each recycle.
                if (UnityEngine.Random.Range(0, 5) == 0)
                {
                    go_bushes.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    go_bushes.transform.GetChild(i).gameObject.SetActive(false);
                }
                if (choice >= 0 && choice < points_Vect3.Length)
                {
                    var Lmin = Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) / (Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) + Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z)) * 100;
                    var rmin = (Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z) / (Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) + Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z)) * 100);
                    float rdm = UnityEngine.Random.Range(0, 2);
                    // Only outward: rdm is 4.5 or 5.5, each half the time.
                    rdm = 4.5f + rdm;

                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) >= 0)
                    {
                        x1 = points_Vect3[choice - 1].x + (rdm * rmin) / 100;
                    }
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) < 0)
                    {
                        x1 = points_Vect3[choice - 1].x - (rdm * rmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x >= 0)
                    {
                        z1 = points_Vect3[choice - 1].z - (rdm * Lmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x < 0)
                    {
                        z1 = points_Vect3[choice - 1].z + (rdm * Lmin) / 100;
                    }

                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) >= 0)
                    {
                        x2 = points_Vect3[choice].x - (rdm * rmin) / 100;
                    }
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) < 0)
                    {
                        x2 = points_Vect3[choice].x + (rdm * rmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x >= 0)
                    {
                        z2 = points_Vect3[choice].z + (rdm * Lmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x < 0)
                    {
                        z2 = points_Vect3[choice].z - (rdm * Lmin) / 100;
                    }
                    float y = points_Vect3[choice].y;

                    var bush = bushes[i];

                    if (UnityEngine.Random.Range(0, 2) == 0)
                        bush.position = new Vector3(x1, y, z1);
                    else
                        bush.position = new Vector3(x2, y, z2);

                    // Next trigger at choice+50.
                    bushesPositions[i] = choice;
                }
            }
        }
    }

    /// <summary>
    /// Recycles the 6 parked cars. It uses a 150-point trigger margin, places cars 160 to 199
    /// points ahead at a fixed 7.5 across, and snaps them to terrain found by a downward raycast.
    /// </summary>
    private void DeplacerVoituresS()
    {
        float x1 = 0;
        float z1 = 0;

        float x2 = 0;
        float z2 = 0;
        for (int i = 0; i < 6; i++)
        {
            // For example, a car stored at 3000 is moved once the rider reaches 3151.
            if (waypoinIndex_Cyclist > voituresSPositions[i] + 150)
            {
                int choice = 0;
                // Range(10,50) adds 10 to 49, so cars land 160 to 199 points ahead.
                choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(10, 50);
                if (UnityEngine.Random.Range(0, 5) == 0)
                {
                    go_voituresS.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    go_voituresS.transform.GetChild(i).gameObject.SetActive(false);
                }
                if (choice >= 0 && choice < points_Vect3.Length)
                {
                    var Lmin = Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) / (Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) + Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z)) * 100;
                    var rmin = (Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z) / (Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) + Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z)) * 100);
                    // The fixed offset gives a distance of 7.5 on axis-aligned segments and about
                    // 5.3 on diagonals.
                    var rdm = 7.5f;

                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) >= 0)
                    {
                        x1 = points_Vect3[choice - 1].x + (rdm * rmin) / 100;
                    }
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) < 0)
                    {
                        x1 = points_Vect3[choice - 1].x - (rdm * rmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x >= 0)
                    {
                        z1 = points_Vect3[choice - 1].z - (rdm * Lmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x < 0)
                    {
                        z1 = points_Vect3[choice - 1].z + (rdm * Lmin) / 100;
                    }

                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) >= 0)
                    {
                        x2 = points_Vect3[choice].x - (rdm * rmin) / 100;
                    }
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) < 0)
                    {
                        x2 = points_Vect3[choice].x + (rdm * rmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x >= 0)
                    {
                        z2 = points_Vect3[choice].z + (rdm * Lmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x < 0)
                    {
                        z2 = points_Vect3[choice].z - (rdm * Lmin) / 100;
                    }
                    float y = points_Vect3[choice].y;

                    var voitureS = voituresS[i];

                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        // The ray starts at height 3000 and reaches 2000 down, so it only finds
                        // ground between 1000 and 3000. If nothing is hit, or the nearest hit
                        // lacks the Terrain tag, y stays at the track point's height.
                        Vector3 newPos = new Vector3(x1, 3000, z1);
                        RaycastHit hit;
                        if (Physics.Raycast(new Ray(newPos, Vector3.down), out hit, 2000))
                        {
                            if (hit.collider.CompareTag("Terrain"))
                            {
                                y = hit.point.y;
                            }
                        }
                        // Raised 0.45 above the chosen ground height.
                        voitureS.position = new Vector3(x1, y + 0.45f, z1);
                        Vector3 direction_voitureS = (points_Vect3[choice] - points_Vect3[choice - 1]).normalized;
                        var bitangent_voitureS = Vector3.Cross(Vector3.Cross(Vector3.up, direction_voitureS), direction_voitureS).normalized;
                        float angle_voitureS = 180;
                        float angleZ_voitureS = 0;
                        // Euler(180, 0, 0) turns the upside-down look frame back with no yaw, so
                        // the car lines up with the segment.
                        Quaternion rotation_voitureS = Quaternion.Euler(angle_voitureS, angleZ_voitureS, 0);
                        Quaternion voitureSRotation = Quaternion.LookRotation(direction_voitureS, bitangent_voitureS) * rotation_voitureS;
                        voitureS.transform.rotation = voitureSRotation;
                    }
                    else
                    {
                        // Same raycast as the other side, from the mirrored position.
                        Vector3 newPos = new Vector3(x2, 3000, z2);
                        RaycastHit hit;
                        if (Physics.Raycast(new Ray(newPos, Vector3.down), out hit, 2000))
                        {
                            if (hit.collider.CompareTag("Terrain"))
                            {
                                y = hit.point.y;
                            }
                        }
                        voitureS.position = new Vector3(x2, y + 0.45f, z2);
                        Vector3 direction_voitureS = (points_Vect3[choice] - points_Vect3[choice - 1]).normalized;
                        var bitangent_voitureS = Vector3.Cross(Vector3.Cross(Vector3.up, direction_voitureS), direction_voitureS).normalized;
                        float angle_voitureS = 180;
                        float angleZ_voitureS = 0;
                        Quaternion rotation_voitureS = Quaternion.Euler(angle_voitureS, angleZ_voitureS, 0);
                        Quaternion voitureSRotation = Quaternion.LookRotation(direction_voitureS, bitangent_voitureS) * rotation_voitureS;
                        voitureS.transform.rotation = voitureSRotation;
                    }

                    // Next trigger at choice+150.
                    voituresSPositions[i] = choice;
                }
            }
        }
    }

    /// <summary>
    /// Recycles the 37 signs. It uses the same trigger, windows, complement ranges, visibility odds
    /// and 3.5/4.5/5.5 offsets as DeplacerSupporters. Signs are raised 0.25 and tilted with a yaw
    /// that depends on the side.
    /// </summary>
    private void DeplacerPanneaux()
    {
        float x1 = 0;
        float z1 = 0;

        float x2 = 0;
        float z2 = 0;
        // Thirty-seven slots across panneaux, panneauxPositions and the children of go_panneaux.
        for (int i = 0; i < 37; i++)
        {
            if (waypoinIndex_Cyclist > panneauxPositions[i] + 50)
            {
                int choice = 0;
				// The nested parentheses change nothing: && binds tighter than ||, so this is the
				// same six-window test as in DeplacerSupporters.
				if (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD1_km - 400 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD1_km || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD2_km - 400 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD2_km || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD3_km - 1500 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].PD3_km || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G1_km - 400 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G1_km || (waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G2_km - 400 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G2_km || waypoinIndex_Cyclist > Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G3_km - 1500 && waypoinIndex_Cyclist < Generate_Terrain_Career_Step5.List_Data_Race_Ballons[0].G3_km)))))
				{
					// Inside a window the sign goes 151 or 152 ahead and is forced visible.
					choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(1, 3);
					go_panneaux.transform.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(1, 10);
					// A complement range covering the index gives the dense 151 to 152 spacing and
					// forces the sign visible, as for supporters.
					if (List_Data_Race_Complement.FirstOrDefault(d => waypoinIndex_Cyclist >= d.debut_km*1000 && waypoinIndex_Cyclist <= d.fin_km*1000) != null)
					{
						choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(1, 3);
						go_panneaux.transform.GetChild(i).gameObject.SetActive(true);
					}
					else if (UnityEngine.Random.Range(0, 20) == 0)
					{
						go_panneaux.transform.GetChild(i).gameObject.SetActive(true);
					}
					else
					{
						go_panneaux.transform.GetChild(i).gameObject.SetActive(false);
					}
				}
                // Beyond the last point nothing moves, and the visibility is rolled again on the
                // next call.
                if (choice >= 0 && choice < points_Vect3.Length)
                {
                    var Lmin = Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) / (Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) + Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z)) * 100;
                    var rmin = (Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z) / (Mathf.Abs(points_Vect3[choice].x - points_Vect3[choice - 1].x) + Mathf.Abs(points_Vect3[choice].z - points_Vect3[choice - 1].z)) * 100);
                    // 3.5, 4.5 or 5.5 across, with 4.5 half the time.
                    float rdm = UnityEngine.Random.Range(0, 2);
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        rdm = 4.5f - rdm;
                    }
                    else
                    {
                        rdm = 4.5f + rdm;
                    }

                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) >= 0)
                    {
                        x1 = points_Vect3[choice - 1].x + (rdm * rmin) / 100;
                    }
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) < 0)
                    {
                        x1 = points_Vect3[choice - 1].x - (rdm * rmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x >= 0)
                    {
                        z1 = points_Vect3[choice - 1].z - (rdm * Lmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x < 0)
                    {
                        z1 = points_Vect3[choice - 1].z + (rdm * Lmin) / 100;
                    }

                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) >= 0)
                    {
                        x2 = points_Vect3[choice].x - (rdm * rmin) / 100;
                    }
                    if ((points_Vect3[choice].z - points_Vect3[choice - 1].z) < 0)
                    {
                        x2 = points_Vect3[choice].x + (rdm * rmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x >= 0)
                    {
                        z2 = points_Vect3[choice].z + (rdm * Lmin) / 100;
                    }
                    if (points_Vect3[choice].x - points_Vect3[choice - 1].x < 0)
                    {
                        z2 = points_Vect3[choice].z - (rdm * Lmin) / 100;
                    }
                    float y = points_Vect3[choice].y;

                    var panneau = panneaux[i];

                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        // Raised 0.25. Euler(-11, -40, 0) is applied after the look frame; the
                        // other side uses +40, so the two sides are turned oppositely.
                        panneau.position = new Vector3(x1, y + 0.25f, z1);
                        Vector3 direction_panneau = (points_Vect3[choice] - points_Vect3[choice - 1]).normalized;
                        var bitangent_panneau = Vector3.Cross(Vector3.Cross(Vector3.up, direction_panneau), direction_panneau).normalized;
                        float angle_panneau = -11;
                        float angleZ_panneau = -40;
                        Quaternion rotation_panneau = Quaternion.Euler(angle_panneau, angleZ_panneau, 0);
                        Quaternion panneauRotation = Quaternion.LookRotation(direction_panneau, bitangent_panneau) * rotation_panneau;
                        panneau.transform.rotation = panneauRotation;
                    }
                    else
                    {
                        // Mirror side, with yaw +40.
                        panneau.position = new Vector3(x2, y + 0.25f, z2);
                        Vector3 direction_panneau = (points_Vect3[choice] - points_Vect3[choice - 1]).normalized;
                        var bitangent_panneau = Vector3.Cross(Vector3.Cross(Vector3.up, direction_panneau), direction_panneau).normalized;
                        float angle_panneau = -11;
                        float angleZ_panneau = 40;
                        Quaternion rotation_panneau = Quaternion.Euler(angle_panneau, angleZ_panneau, 0);
                        Quaternion panneauRotation = Quaternion.LookRotation(direction_panneau, bitangent_panneau) * rotation_panneau;
                        panneau.transform.rotation = panneauRotation;
                    }
                    
                    // Next trigger at choice+50.
                    panneauxPositions[i] = choice;
                }
            }
        }
    }

    /// <summary>
    /// The 5 signs of panneauxS (placed by Generate_Terrain_Career_Step5.PlacementPanneauxS, 4 from
    /// the road, raised 0.25 and flipped, on either side) are recycled as the other roadside objects:
    /// once the rider is 50 points past one, it moves 151 to 159 points ahead of him.
    /// </summary>
    private void DeplacerPanneauxS()
    {
        // Bounded by both counts, so a shorter or empty list limits the loop rather than throwing.
        for (int i = 0; i < panneauxSPositions.Count && i < panneauxS.Count; i++)
        {
            // The random look-ahead of 1 to 9 is drawn for every entry on every call, even when
            // the sign is not moved.
            int choice = waypoinIndex_Cyclist + 150 + UnityEngine.Random.Range(1, 10);
            // Both tests must pass: near the end of the track the sign stays put and its stored
            // index is unchanged.
            if (waypoinIndex_Cyclist > panneauxSPositions[i] + 50 && choice < points_Vect3.Length)
            {
                Vector3 avant = points_Vect3[choice - 1], apres = points_Vect3[choice];
                float dx = apres.x - avant.x, dz = apres.z - avant.z;
                // Shares of |dx| and |dz| in |dx|+|dz|, as the sibling movers use them: the sign
                // stands 4 away across the road from the previous point, or from this point on the
                // other side.
                float Lmin = Mathf.Abs(dx) / (Mathf.Abs(dx) + Mathf.Abs(dz)) * 100, rmin = Mathf.Abs(dz) / (Mathf.Abs(dx) + Mathf.Abs(dz)) * 100;
                // sx and sz fold the paired tests of the other movers. A zero difference counts as
                // positive, which matches their >= 0 branches, and the zero share it multiplies
                // removes its effect.
                float sx = (dz >= 0) ? 1 : -1, sz = (dx >= 0) ? 1 : -1;
                // Fair coin: 4 across from the previous point, or the mirrored 4 from this point.
                // Both are at this point's height plus 0.25.
                Vector3 position = (UnityEngine.Random.Range(0, 2) == 0)
                    ? new Vector3(avant.x + sx * 4 * rmin / 100, apres.y + 0.25f, avant.z - sz * 4 * Lmin / 100)
                    : new Vector3(apres.x - sx * 4 * rmin / 100, apres.y + 0.25f, apres.z + sz * 4 * Lmin / 100);
                Vector3 direction = (apres - avant).normalized;
                Vector3 bitangent = Vector3.Cross(Vector3.Cross(Vector3.up, direction), direction).normalized;
                panneauxS[i].position = position;
                // Euler(-180, 0, 0) flips the upside-down look frame with no yaw, so signs on
                // either side get the same orientation along the segment.
                panneauxS[i].rotation = Quaternion.LookRotation(direction, bitangent) * Quaternion.Euler(-180f, 0f, 0f);
                // Next trigger at choice+50.
                panneauxSPositions[i] = choice;
            }
        }
    }
}
