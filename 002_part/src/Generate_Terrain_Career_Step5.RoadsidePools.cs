/*
 * Moves pooled roadside Transforms (supporters, supporter cars, bushes and two sets of signs) to
 * spots beside the track described by the Waypoint_CPT waypoints. Each method walks forward from
 * waypoint 50 by random steps, and stops placing once the index reaches
 * Detail_Career_Step5.points_Vect3.Length. At each stop it offsets a point sideways from the
 * segment between waypoints i-1 and i, picks one side at random with UnityEngine.Random, and moves
 * the next Transform from its pool there. It also appends the waypoint index used to a list on
 * Detail_Career_Step5; nothing here clears those lists, so a second call appends a second set.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using EasyRoads3Dv3;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

public partial class Generate_Terrain_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Places up to 99 supporters and up to 6 supporter cars along the track, starting at waypoint
    /// 50. Waypoint_CPT must cover every index below points_Vect3.Length; the car offsets clamp
    /// their lookahead i + h to the last waypoint.
    /// </summary>
    private void PlacementPublic_a_deplacer()
    {
        //détermination de la position des supporters au début du cpt
        float X1 = 0f;
        // X1/Z1 is the spot on one side of the road, built from waypoint i-1, and X2/Z2 is the
        // spot on the opposite side, built from waypoint i. Every branch below assigns them before
        // use, so the 0f starting values are never placed.
        float Z1 = 0f;
        float X2 = 0f;
        float Z2 = 0f;
        // X2Q/Z2Q and XF/ZF are the car spots matching X1/Z1 and X2/Z2 respectively: farther from
        // the road (7.5 instead of 4.5) and taken at the lookahead waypoint iVoiture rather than
        // at i.
        float X2Q = 0f;
        float Z2Q = 0f;
        float XF = 0f;
        float ZF = 0f;
        //dist doit etre un pourcentage ! de la distance de virage
        float dist;
        float dist2;
        int i = 50; //position au départ
        int n = 99;
        int p = 6; // nombre de voitures de supporters par cpt
        int f = 0; //compteur de voitures
        // h grows by 5 after each car that gets a rotation, so successive cars sit about 5, 10,
        // 15, … waypoints ahead of the supporter they are paired with.
        int h = 5; //distance pour avoir le placement au même endroit que le supporter associé
        // The loop always runs 99 times, but once i passes the end of the track the remaining
        // iterations do nothing. Supporters left unplaced keep their previous positions and get no
        // entry in supporterPositions.
        for (int nbSupporters = 0; nbSupporters < n; nbSupporters++)
        {
            if (i < Detail_Career_Step5.points_Vect3.Length)
            {
                // dist is the share of the step from waypoint i-1 to i that lies along x, as a
                // percentage of |dx|+|dz|, and dist2 is the share along z. The two always add up
                // to 100. Example: dx=3, dz=1 gives dist=75 and dist2=25.
                dist = ((Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x)) / (Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) * 100f);
                dist2 = ((Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) / (Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) * 100f);

                int iVoiture = Mathf.Min(i + h, Detail_Career_Step5.points_Vect3.Length - 1);
                // The x offset scales with the z share and takes the sign of dz, while the z
                // offset scales with the x share and takes the opposite sign of dx. Together this
                // makes offset = k·(dz, −dx)/(|dx|+|dz|), which is perpendicular to the road.
                // Example: dx=3, dz=1, k=4.5 gives (+1.125, −3.375), and the dot product with
                // (3,1) is 0. With y up, this side is to the right of the direction of travel.
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z >= 0)
                {
                    X1 = (float)Waypoint_CPT[i - 1].transform.position.x + (float)(4.5 * dist2) / 100f;
                    // The car offset reuses the sideways direction of segment i-1→i, even though
                    // the point is taken at waypoint iVoiture-1.
                    X2Q = (float)Waypoint_CPT[iVoiture - 1].transform.position.x + (float)(7.5 * dist2) / 100f; //le public doit se trouver un peu plus loin que les supporters ! taille du ref de trajectoire différente 
                }
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z < 0)
                {
                    X1 = (float)Waypoint_CPT[i - 1].transform.position.x - (float)(4.5 * dist2) / 100f;
                    X2Q = (float)Waypoint_CPT[iVoiture - 1].transform.position.x - (float)(7.5 * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x >= 0)
                {
                    Z1 = (float)Waypoint_CPT[i - 1].transform.position.z - (float)(4.5 * dist) / 100f;
                    Z2Q = (float)Waypoint_CPT[iVoiture - 1].transform.position.z - (float)(7.5 * dist) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x < 0)
                {
                    Z1 = (float)Waypoint_CPT[i - 1].transform.position.z + (float)(4.5 * dist) / 100f;
                    Z2Q = (float)Waypoint_CPT[iVoiture - 1].transform.position.z + (float)(7.5 * dist) / 100f;
                }
                // X2/Z2 flip both signs and start from waypoint i, which mirrors the spot onto the
                // left side of the road. XF/ZF do the same at iVoiture, so each car stays on the
                // same side as its supporter.
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z >= 0)
                {
                    X2 = (float)Waypoint_CPT[i].transform.position.x - (float)(4.5 * dist2) / 100f;
                    XF = (float)Waypoint_CPT[iVoiture].transform.position.x - (float)(7.5 * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z < 0)
                {
                    X2 = (float)Waypoint_CPT[i].transform.position.x + (float)(4.5 * dist2) / 100f;
                    XF = (float)Waypoint_CPT[iVoiture].transform.position.x + (float)(7.5 * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x >= 0)
                {
                    Z2 = (float)Waypoint_CPT[i].transform.position.z + (float)(4.5 * dist) / 100f;
                    ZF = (float)Waypoint_CPT[iVoiture].transform.position.z + (float)(7.5 * dist) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x < 0)
                {
                    Z2 = (float)Waypoint_CPT[i].transform.position.z - (float)(4.5 * dist) / 100f;
                    ZF = (float)Waypoint_CPT[iVoiture].transform.position.z - (float)(7.5 * dist) / 100f;
                }
                // The height comes from waypoint i for both sides, including the X1/Z1 spot that
                // was built from waypoint i-1; no terrain height is sampled.
                float Y = Waypoint_CPT[i].transform.position.y;
                Transform supporter = supporters[nbSupporters];
                // The integer Random.Range excludes its upper bound, so this returns 0 or 1 and
                // picks each side half the time.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    supporter.position = new Vector3(X1, Y, Z1);
                    // This is true while fewer than p cars have been placed; f indexes
                    // voitures_supporters, so the pool needs at least p entries.
                    if (f <= p - 1)
                    {
                        Transform voiture_supporter = voitures_supporters[f];
                        // The position is set before the bounds check below. When i+h is past the
                        // end, f is not advanced, so the same car slot is moved again at the next
                        // chance.
                        voiture_supporter.position = new Vector3(X2Q, (Y + 0.5f), Z2Q);
                        // Both i+h and i+h-1 must be valid waypoints to get a direction. Only cars
                        // that pass this check are counted and recorded.
                        if (i + h < Detail_Career_Step5.points_Vect3.Length)
                        {
                            Vector3 direction = (Waypoint_CPT[i + h].transform.position - Waypoint_CPT[i + h - 1].transform.position).normalized;

                            // Calculer le nouvel up en inversant le haut d'origine
                            Vector3 newUp = Vector3.Cross(Vector3.Cross(Vector3.up, direction), direction).normalized;
                            Quaternion upsideDownRotation = Quaternion.Euler(180f, 0f, 0f);

                            // Appliquer Quaternion.LookRotation avec l'axe forward dirigé vers le bas
                            Quaternion rotation = Quaternion.LookRotation(direction, newUp) * upsideDownRotation;
                            voiture_supporter.transform.rotation = rotation;
                            // This records the car's slot number f, not a waypoint index.
                            Detail_Career_Step5.voituresSPositions.Add(f);
                            f = f + 1;
                            // Raising h pushes the next car's lookahead 5 waypoints farther along
                            // the track.
                            h = h + 5;
                        }

                    }
                }
                else
                {
                    // This is the left-side branch. The car logic is the same as above, using the
                    // XF/ZF spot.
                    if (f <= p - 1)
                    {
                        Transform voiture_supporter = voitures_supporters[f];
                        voiture_supporter.position = new Vector3(XF, (Y + 0.5f), ZF);

                        if (i + h < Detail_Career_Step5.points_Vect3.Length)
                        {
                            Vector3 direction = (Waypoint_CPT[i + h].transform.position - Waypoint_CPT[i + h - 1].transform.position).normalized;

                            // Calculer le nouvel up en inversant le haut d'origine
                            Vector3 newUp = Vector3.Cross(Vector3.Cross(Vector3.up, direction), direction).normalized;
                            Quaternion upsideDownRotation = Quaternion.Euler(180f, 0f, 0f);

                            // Appliquer Quaternion.LookRotation avec l'axe forward dirigé vers le bas
                            Quaternion rotation = Quaternion.LookRotation(direction, newUp) * upsideDownRotation;
                            voiture_supporter.transform.rotation = rotation;
                            Detail_Career_Step5.voituresSPositions.Add(f);
                            f = f + 1;
                            h = h + 5;
                        }
                    }
                    // The supporter is moved after the car block here. The two moves are
                    // independent, so this order changes nothing.
                    supporter.position = new Vector3(X2, Y, Z2);
                }
                // Waypoint indices are appended in the same order as the supporters pool, one per
                // supporter that was placed.
                Detail_Career_Step5.supporterPositions.Add(i);
                // Random.Range(1, 4) gives a step of 1, 2 or 3 waypoints. The index only grows, so
                // spots never repeat.
                i = i + UnityEngine.Random.Range(1, 4);
            }
        }
    }


    /// <summary>
    /// Places up to 30 bushes with the same perpendicular-offset scheme at a distance of 5.5, with
    /// no rotation. Bushes are spaced more widely than supporters. Like the other methods, it needs
    /// waypoint indices 49 and above to exist while i &lt; points_Vect3.Length.
    /// </summary>
    private void PlacementBuissons()
    {
        //détermination de la position des buissons 
        float X1 = 0f;
        float Z1 = 0f;
        float X2 = 0f;
        float Z2 = 0f;
        float dist;
        float dist2;
        int i = 50; //position au départ
        int n = 30;

        // Iterations after i reaches the end of the track skip their work. Unplaced bushes keep
        // their old positions and get no bushesPositions entry.
        for (int nbBuissions = 0; nbBuissions < n; nbBuissions++)
        {
            if (i < Detail_Career_Step5.points_Vect3.Length)
            {
                // These are the same percentage shares of x and z movement as in the supporter
                // placement, used for a sideways offset of 5.5.
                dist = ((Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x)) / (Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) * 100f);
                dist2 = ((Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) / (Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) * 100f);

                // The sign rules match the supporter placement: X1/Z1 land right of the travel
                // direction near waypoint i-1, and X2/Z2 land left of it near waypoint i.
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z >= 0)
                {
                    X1 = (float)Waypoint_CPT[i - 1].transform.position.x + (float)(5.5 * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z < 0)
                {
                    X1 = (float)Waypoint_CPT[i - 1].transform.position.x - (float)(5.5 * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x >= 0)
                {
                    Z1 = (float)Waypoint_CPT[i - 1].transform.position.z - (float)(5.5 * dist) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x < 0)
                {
                    Z1 = (float)Waypoint_CPT[i - 1].transform.position.z + (float)(5.5 * dist) / 100f;
                }


                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z >= 0)
                {
                    X2 = (float)Waypoint_CPT[i].transform.position.x - (float)(5.5 * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z < 0)
                {
                    X2 = (float)Waypoint_CPT[i].transform.position.x + (float)(5.5 * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x >= 0)
                {
                    Z2 = (float)Waypoint_CPT[i].transform.position.z + (float)(5.5 * dist) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x < 0)
                {
                    Z2 = (float)Waypoint_CPT[i].transform.position.z - (float)(5.5 * dist) / 100f;
                }
                // Bushes sit at the waypoint's own height, with no lift.
                float Y = Waypoint_CPT[i].transform.position.y;
                Transform bush = bushes[nbBuissions];
                // A coin flip (0 or 1) picks the side for each bush independently.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    bush.position = new Vector3(X1, Y, Z1);
                }
                else
                {
                    bush.position = new Vector3(X2, Y, Z2);
                }
                // The waypoint index is recorded in the same order as the bushes pool.
                Detail_Career_Step5.bushesPositions.Add(i);
                // Random.Range(10, 30) gives a gap of 10 to 29 waypoints. Starting at 50, the 30th
                // bush can be at most at index 50 + 29·29 = 891.
                i = i + UnityEngine.Random.Range(10, 30);
            }
        }
    }

    /// <summary>
    /// Places up to 37 signs from the panneaux pool. It uses the perpendicular-offset scheme at a
    /// distance of 4, lifts them 0.25 above the waypoint, and rotates them to follow the current
    /// segment, with a tilt that is mirrored between the two sides.
    /// </summary>
    private void PlacementPanneaux()
    {
        //détermination de la position des panneaux 
        float X1 = 0f;
        float Z1 = 0f;
        float X2 = 0f;
        float Z2 = 0f;
        float dist;
        float dist2;
        int i = 50; //position au départ
        // At most 37 signs are placed, and only while i stays below points_Vect3.Length.
        int n = 37;

        for (int nbPanneau = 0; nbPanneau < n; nbPanneau++)
        {
            if (i < Detail_Career_Step5.points_Vect3.Length)
            {
                // These are the same percentage shares as in the other methods, used for a
                // sideways offset of 4.
                dist = ((Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x)) / (Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) * 100f);
                dist2 = ((Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) / (Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) * 100f);

                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z >= 0)
                {
                    // The 4f offset puts signs closer to the road than supporters (4.5) and bushes
                    // (5.5).
                    X1 = (float)Waypoint_CPT[i - 1].transform.position.x + (float)(4f * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z < 0)
                {
                    X1 = (float)Waypoint_CPT[i - 1].transform.position.x - (float)(4f * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x >= 0)
                {
                    Z1 = (float)Waypoint_CPT[i - 1].transform.position.z - (float)(4f * dist) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x < 0)
                {
                    Z1 = (float)Waypoint_CPT[i - 1].transform.position.z + (float)(4f * dist) / 100f;
                }


                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z >= 0)
                {
                    X2 = (float)Waypoint_CPT[i].transform.position.x - (float)(4f * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z < 0)
                {
                    X2 = (float)Waypoint_CPT[i].transform.position.x + (float)(4f * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x >= 0)
                {
                    Z2 = (float)Waypoint_CPT[i].transform.position.z + (float)(4f * dist) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x < 0)
                {
                    Z2 = (float)Waypoint_CPT[i].transform.position.z - (float)(4f * dist) / 100f;
                }
                float Y = Waypoint_CPT[i].transform.position.y;
                // Entries of panneaux past the last placed index are left untouched.
                Transform panneau = panneaux[nbPanneau];
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    // Here the sign goes on the right side, near waypoint i-1, raised 0.25 above
                    // waypoint i's height.
                    panneau.position = new Vector3(X1, (Y + 0.25f), Z1);
                    // Calculer la direction de la route
                    Vector3 direction = (Waypoint_CPT[i].transform.position - Waypoint_CPT[i - 1].transform.position).normalized;

                    // Calculer le nouvel up en inversant le haut d'origine
                    Vector3 newUp = Vector3.Cross(Vector3.Cross(Vector3.up, direction), direction).normalized;
                    // The base frame from LookRotation below has its forward along the road and
                    // its up pointing downward on a level road. This Euler offset is applied in
                    // that local frame; the left-side branch uses +40 in place of −40, so signs on
                    // the two sides turn as mirror images.
                    Quaternion upsideDownRotation = Quaternion.Euler(-11f, -40f, 0f);

                    // Appliquer Quaternion.LookRotation avec l'axe forward dirigé vers le bas
                    Quaternion rotation = Quaternion.LookRotation(direction, newUp) * upsideDownRotation;
                    panneau.transform.rotation = rotation;
                }
                else
                {
                    // Here the sign goes on the left side, near waypoint i, with the same 0.25
                    // lift.
                    panneau.position = new Vector3(X2, (Y + 0.25f), Z2);

                    // Calculer la direction de la route
                    Vector3 direction = (Waypoint_CPT[i].transform.position - Waypoint_CPT[i - 1].transform.position).normalized;

                    // Calculer le nouvel up en inversant le haut d'origine
                    Vector3 newUp = Vector3.Cross(Vector3.Cross(Vector3.up, direction), direction).normalized;
                    // The yaw is +40 here, mirroring the −40 used on the right side. The −11 tilt
                    // is the same on both sides.
                    Quaternion upsideDownRotation = Quaternion.Euler(-11f, 40f, 0f);

                    // Appliquer Quaternion.LookRotation avec l'axe forward dirigé vers le bas
                    Quaternion rotation = Quaternion.LookRotation(direction, newUp) * upsideDownRotation;
                    panneau.transform.rotation = rotation;
                }
                // The waypoint index is recorded in the same order as the panneaux pool.
                Detail_Career_Step5.panneauxPositions.Add(i);
                // The gap is 10 to 29 waypoints, as for bushes.
                i = i + UnityEngine.Random.Range(10, 30);
            }
        }
    }
    /// <summary>
    /// Places up to 5 signs from the panneauxS pool, using the same offset of 4 and lift of 0.25 as
    /// PlacementPanneaux. These signs are spread much farther apart and get the same turned-around
    /// orientation on both sides.
    /// </summary>
    private void PlacementPanneauxS()
    {
        //détermination de la position des panneaux 
        float X1 = 0f;
        float Z1 = 0f;
        float X2 = 0f;
        float Z2 = 0f;
        float dist;
        float dist2;
        int i = 50; //position au départ
        // Only 5 signs are placed. With gaps of 50 to 99 waypoints, the last one is at most at
        // index 50 + 4·99 = 446.
        int n = 5;

        for (int nbPanneau = 0; nbPanneau < n; nbPanneau++)
        {
            if (i < Detail_Career_Step5.points_Vect3.Length)
            {
                // These are the same x and z percentage shares as in the other methods.
                dist = ((Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x)) / (Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) * 100f);
                dist2 = ((Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) / (Mathf.Abs(Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z)) * 100f);

                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z >= 0)
                {
                    X1 = (float)Waypoint_CPT[i - 1].transform.position.x + (float)(4f * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z < 0)
                {
                    X1 = (float)Waypoint_CPT[i - 1].transform.position.x - (float)(4f * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x >= 0)
                {
                    Z1 = (float)Waypoint_CPT[i - 1].transform.position.z - (float)(4f * dist) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x < 0)
                {
                    Z1 = (float)Waypoint_CPT[i - 1].transform.position.z + (float)(4f * dist) / 100f;
                }


                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z >= 0)
                {
                    X2 = (float)Waypoint_CPT[i].transform.position.x - (float)(4f * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.z - Waypoint_CPT[i - 1].transform.position.z < 0)
                {
                    X2 = (float)Waypoint_CPT[i].transform.position.x + (float)(4f * dist2) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x >= 0)
                {
                    Z2 = (float)Waypoint_CPT[i].transform.position.z + (float)(4f * dist) / 100f;
                }
                if (Waypoint_CPT[i].transform.position.x - Waypoint_CPT[i - 1].transform.position.x < 0)
                {
                    Z2 = (float)Waypoint_CPT[i].transform.position.z - (float)(4f * dist) / 100f;
                }

                // The height comes from waypoint i for both sides.
                float Y = Waypoint_CPT[i].transform.position.y;
                Transform panneau = panneauxS[nbPanneau];
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    panneau.position = new Vector3(X1, (Y + 0.25f), Z1);
                    // Calculer la direction de la route
                    Vector3 direction = (Waypoint_CPT[i].transform.position - Waypoint_CPT[i - 1].transform.position).normalized;

                    // Calculer le nouvel up en inversant le haut d'origine
                    Vector3 newUp = Vector3.Cross(Vector3.Cross(Vector3.up, direction), direction).normalized;
                    // A −180° turn about x is the same rotation as +180°. As with the supporter
                    // cars, the net result is upright on a level road and facing back against the
                    // direction of travel.
                    Quaternion upsideDownRotation = Quaternion.Euler(-180f, 0f, 0f);

                    // Appliquer Quaternion.LookRotation avec l'axe forward dirigé vers le bas
                    Quaternion rotation = Quaternion.LookRotation(direction, newUp) * upsideDownRotation;
                    panneau.transform.rotation = rotation;
                }
                else
                {
                    panneau.position = new Vector3(X2, (Y + 0.25f), Z2);

                    // Calculer la direction de la route
                    Vector3 direction = (Waypoint_CPT[i].transform.position - Waypoint_CPT[i - 1].transform.position).normalized;

                    // Calculer le nouvel up en inversant le haut d'origine
                    Vector3 newUp = Vector3.Cross(Vector3.Cross(Vector3.up, direction), direction).normalized;
                    // Unlike PlacementPanneaux, the left side uses exactly the same rotation as
                    // the right side, with no mirroring.
                    Quaternion upsideDownRotation = Quaternion.Euler(-180f, 0f, 0f);

                    // Appliquer Quaternion.LookRotation avec l'axe forward dirigé vers le bas
                    Quaternion rotation = Quaternion.LookRotation(direction, newUp) * upsideDownRotation;
                    panneau.transform.rotation = rotation;
                }
                // The waypoint index is recorded in the same order as the panneauxS pool.
                Detail_Career_Step5.panneauxSPositions.Add(i);
                // Random.Range(50, 100) gives a gap of 50 to 99 waypoints before the next sign.
                i = i + UnityEngine.Random.Range(50, 100);
            }
        }
    }
}
