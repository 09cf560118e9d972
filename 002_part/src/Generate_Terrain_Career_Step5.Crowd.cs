/*
 * Scatters people prefabs along a waypoint route, placing them at points offset sideways from the
 * segment between each visited waypoint and the next. The offsets split a nominal distance of 5, 6
 * or 7 units between x and z by the segment's share of each, so the points lie roughly
 * perpendicular to the segment on either side. Per waypoint, a random layout value picks which set
 * of side points is used, a roll decides whether each spot is filled, and about the last third of
 * indices choose from six prefabs instead of four. Waypoint_CPT, People_1 to People_6 and people
 * must be assigned beforehand.
 */
using EasyRoads3Dv3;
using PathCreation;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public partial class Generate_Terrain_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Sweeps waypoint indices in runs of fifteen. For each index that has a following waypoint, it
    /// derives six side points around Waypoint_CPT[i] and rolls for people at some of them. Nothing
    /// is returned; the effects are the new GameObjects and the draws taken from
    /// UnityEngine.Random, so results vary with the random state at call time. The first index
    /// tried is 6 and index i + 1 must exist, so Waypoint_CPT needs at least eight entries before
    /// anything is placed.
    /// </summary>
    void PlacementPublic()
    {
        int N;
        // First waypoint index considered; lower indices never receive people. Because the inner
        // loop moves i in runs of fifteen, changing this value shifts every later index the sweep
        // visits, not only the first one.
        int density = 6;
        // The inner loop adds fifteen to i and this increment adds one more, so with density 6 the
        // passes handle i = 6–20, 22–36 and 38–52, stepping over 21 and 37. The 50 bound is tested
        // only between passes: the third pass starts at 38, runs to 52 and leaves i at 53, then
        // the increment makes it 54 and the sweep ends.
        for (int i= density; i < 50; i++)
        {
            // Fifteen iterations per pass. Since each one also advances i, this is the number of
            // consecutive waypoint indices handled per pass rather than a count of objects
            // created.
            N = 15;    // Number of objects
            // y only counts iterations while i carries the waypoint index. Because i is the outer
            // variable, the value it has on leaving this loop is where the next pass resumes,
            // after one more increment.
            for (int y = 0; y < N; i++,y++)
            {
                // i + 1 must index a waypoint for the segment maths, so only indices up to Count −
                // 2 do any work. With 20 waypoints, Count − 1 is 19: the first pass handles i = 6
                // to 18, and the later passes find nothing to do. Iterations that fail this test
                // still use up a step of the pass.
                if (i != 0 && i < Waypoint_CPT.Count-1)
                {
                    // These hold the percentage shares of the segment's horizontal change that lie
                    // along x and along z. For a segment with any horizontal length they add up to
                    // 100, up to float rounding, and the y change plays no part.
                    float This_x, This_z;
                    // Side A points, each pair filled by the sign branches below: (Del_Person_x,
                    // Del_Person_z) at nominal 5 units, (Del_Person_x5, Del_Person_z3) at 6 and
                    // (Del_Person_x3, Del_Person_z5) at 7. The zero start values remain only if
                    // neither branch of a pair runs.
                    float Del_Person_x = 0f;
                    float Del_Person_z = 0f;
                    // Side B points, the mirror images of side A through the waypoint:
                    // (Del_Person_x2, Del_Person_z2) at 5 units, (Del_Person_x4, Del_Person_z4) at
                    // 6 and (Del_Person_x6, Del_Person_z6) at 7.
                    float Del_Person_x2 = 0f;
                    float Del_Person_z2 = 0f;
                    float Del_Person_x3 = 0f;
                    float Del_Person_z3 = 0f;
                    float Del_Person_x4 = 0f;
                    float Del_Person_z4 = 0f;
                    float Del_Person_x5 = 0f;
                    float Del_Person_z5 = 0f;
                    float Del_Person_x6 = 0f;
                    float Del_Person_z6 = 0f;
                    float Del_Person_x7 = 4f;
                    // Del_Person_x8, Del_Person_x9 and Del_Person_x10 hold the nominal row
                    // distances 5, 6 and 7. Each offset below multiplies one of them by a share
                    // and divides by 100.
                    float Del_Person_x8 = 5f;
                    float Del_Person_x9 = 6f;
                    float Del_Person_x10 = 7f;
                    // Example: waypoint i at (0, y, 0) and i + 1 at (3, y, 1) give |dx| = 3 and
                    // |dz| = 1, so This_x = 3 / 4 × 100 = 75 and This_z = 25. If both waypoints
                    // share x and z, the divisor is 0 and float division gives NaN instead of
                    // throwing. That NaN carries into every side point built from it.
                    This_x = Mathf.Abs(Waypoint_CPT[i + 1].transform.position.x - Waypoint_CPT[i].transform.position.x) / (Mathf.Abs(Waypoint_CPT[i + 1].transform.position.x - Waypoint_CPT[i].transform.position.x) + Mathf.Abs(Waypoint_CPT[i + 1].transform.position.z - Waypoint_CPT[i].transform.position.z)) * 100f;
                    // Mirror of This_x for z. Because the shares are normalised, the segment's
                    // length has no effect on how far people stand from it; only its direction
                    // matters.
                    This_z = Mathf.Abs(Waypoint_CPT[i + 1].transform.position.z - Waypoint_CPT[i].transform.position.z) / (Mathf.Abs(Waypoint_CPT[i + 1].transform.position.x - Waypoint_CPT[i].transform.position.x) + Mathf.Abs(Waypoint_CPT[i + 1].transform.position.z - Waypoint_CPT[i].transform.position.z)) * 100f;


                    // get del_person Vector
                    if (Waypoint_CPT[i + 1].transform.position.z - Waypoint_CPT[i].transform.position.z >= 0f )
                    {
                        // Side A's x offset is the z share times the row distance, signed by dz,
                        // while its z offset below is the x share signed against dx. Together they
                        // approximate the perpendicular (dz, −dx), scaled so that |x offset| + |z
                        // offset| equals the row distance. Example: dz = 1 ≥ 0, so Del_Person_x =
                        // 0 + 5 × 25 / 100 = 1.25.
                        Vector3 Vector1 = Waypoint_CPT[i].transform.position;
                        float distance2 = (float)(Del_Person_x7 * This_z) / 100f;
                        Del_Person_x = (float)Waypoint_CPT[i].transform.position.x + (float)(Del_Person_x8 * This_z) / 100f;
                        // The 6-unit and 7-unit rows follow the same rule: in the example,
                        // Del_Person_x5 = 1.5 and Del_Person_x3 = 1.75.
                        Del_Person_x5 = (float)Waypoint_CPT[i].transform.position.x + (float)(Del_Person_x9 * This_z) / 100f;
                        Del_Person_x3 = (float)Waypoint_CPT[i].transform.position.x + (float)(Del_Person_x10 * This_z) / 100f;
                    }



                    // Segments heading toward smaller z subtract instead, so side A stays on the
                    // same hand relative to the direction of travel. When dz is exactly 0 the
                    // branch above runs, but This_z is then 0, so the x offset is 0 either way.
                    if (Waypoint_CPT[i + 1].transform.position.z - Waypoint_CPT[i].transform.position.z < 0f)
                    {
                        Vector3 Vector1 = Waypoint_CPT[i].transform.position;
                        float distance2 = (float)(Del_Person_x7 * This_z) / 100f;
                        // Example with dz negative: from (0, y, 0) to (3, y, −1), This_z is still
                        // 25 but Del_Person_x = −1.25, so side A's x offset changes sign as the
                        // segment turns.
                        Del_Person_x = (float)Waypoint_CPT[i].transform.position.x - (float)(Del_Person_x8 * This_z) / 100f;
                        Del_Person_x5 = (float)Waypoint_CPT[i].transform.position.x - (float)(Del_Person_x9 * This_z) / 100f;
                        Del_Person_x3 = (float)Waypoint_CPT[i].transform.position.x - (float)(Del_Person_x10 * This_z) / 100f;
                    }


                    // Side A's z offset is subtracted when the segment heads toward larger x.
                    // Example: dx = 3, so Del_Person_z = 0 − 5 × 75 / 100 = −3.75, and the 5-unit
                    // point is (1.25, y, −3.75). That point is about 3.95 units from the waypoint
                    // rather than 5, because the distance is split in |x| + |z| terms rather than
                    // along a true normal.
                    if (Waypoint_CPT[i + 1].transform.position.x - Waypoint_CPT[i].transform.position.x >= 0f)
                    {
                        Vector3 Vector1 = Waypoint_CPT[i].transform.position;
                        float distance2 = (float)(Del_Person_x7 * This_x) / 100f;
                        // Example continued: Del_Person_z3 = −4.5 and Del_Person_z5 = −5.25, so
                        // the 6-unit and 7-unit points are (1.5, y, −4.5) and (1.75, y, −5.25).
                        Del_Person_z = (float)Waypoint_CPT[i].transform.position.z - (float)(Del_Person_x8 * This_x) / 100f;
                        Del_Person_z3 = (float)Waypoint_CPT[i].transform.position.z - (float)(Del_Person_x9 * This_x) / 100f;
                        Del_Person_z5 = (float)Waypoint_CPT[i].transform.position.z - (float)(Del_Person_x10 * This_x) / 100f;
                    }

                    // The sign flips for segments heading toward smaller x. A segment straight
                    // along +z shows the convention: This_z = 100 and This_x = 0, so side A's
                    // 5-unit point is Waypoint_CPT[i] plus (5, 0, 0) and side B's is
                    // Waypoint_CPT[i] minus (5, 0, 0).
                    if (Waypoint_CPT[i + 1].transform.position.x - Waypoint_CPT[i].transform.position.x < 0f)
                    {
                        Vector3 Vector1 = Waypoint_CPT[i].transform.position;
                        float distance2 = (float)(Del_Person_x7 * This_x) / 100f;
                        // Example with dx negative: from (0, y, 0) to (−3, y, 1), Del_Person_z =
                        // +3.75 while Del_Person_x = 1.25, so side A's point is (1.25, y, 3.75),
                        // still on the (dz, −dx) side.
                        Del_Person_z = (float)Waypoint_CPT[i].transform.position.z + (float)(Del_Person_x8 * This_x) / 100f;
                        Del_Person_z3 = (float)Waypoint_CPT[i].transform.position.z + (float)(Del_Person_x9 * This_x) / 100f;
                        Del_Person_z5 = (float)Waypoint_CPT[i].transform.position.z + (float)(Del_Person_x10 * This_x) / 100f;
                    }

                    // Side B negates every side A offset, so each side B point is the reflection
                    // of its side A partner through Waypoint_CPT[i]. Example: dz = 1 ≥ 0 gives
                    // Del_Person_x2 = −1.25, Del_Person_x4 = −1.5 and Del_Person_x6 = −1.75.
                    if (Waypoint_CPT[i + 1].transform.position.z - Waypoint_CPT[i].transform.position.z >= 0f)
                    {
                        Vector3 Vector1 = Waypoint_CPT[i].transform.position;
                        float distance2 = (float)(Del_Person_x7 * This_z) / 100f;
                        Del_Person_x2 = (float)Waypoint_CPT[i].transform.position.x - (float)(Del_Person_x8 * This_z) / 100f;
                        Del_Person_x4 = (float)Waypoint_CPT[i].transform.position.x - (float)(Del_Person_x9 * This_z) / 100f;
                        Del_Person_x6 = (float)Waypoint_CPT[i].transform.position.x - (float)(Del_Person_x10 * This_z) / 100f;
                    }



                    // For segments heading toward smaller z, side B adds the offset. This is the
                    // opposite of side A's branch for the same sign, which keeps the two sides
                    // apart whatever the heading.
                    if (Waypoint_CPT[i + 1].transform.position.z - Waypoint_CPT[i].transform.position.z < 0f)
                    {
                        Vector3 Vector1 = Waypoint_CPT[i].transform.position;
                        float distance2 = (float)(Del_Person_x7 * This_z) / 100f;
                        // Example: from (0, y, 0) to (3, y, −1), side B gets Del_Person_x2 =
                        // +1.25, mirroring side A's −1.25.
                        Del_Person_x2 = (float)Waypoint_CPT[i].transform.position.x + (float)(Del_Person_x8 * This_z) / 100f;
                        Del_Person_x4 = (float)Waypoint_CPT[i].transform.position.x + (float)(Del_Person_x9 * This_z) / 100f;
                        Del_Person_x6 = (float)Waypoint_CPT[i].transform.position.x + (float)(Del_Person_x10 * This_z) / 100f;
                    }


                    // Side B's z offset is added when dx ≥ 0. Example: Del_Person_z2 = 3.75,
                    // Del_Person_z4 = 4.5 and Del_Person_z6 = 5.25, so side B's 5-unit point is
                    // (−1.25, y, 3.75).
                    if (Waypoint_CPT[i + 1].transform.position.x - Waypoint_CPT[i].transform.position.x >= 0f)
                    {
                        Vector3 Vector1 = Waypoint_CPT[i].transform.position;
                        float distance2 = (float)(Del_Person_x7 * This_x) / 100f;
                        Del_Person_z2 = (float)Waypoint_CPT[i].transform.position.z + (float)(Del_Person_x8 * This_x) / 100f;
                        Del_Person_z4 = (float)Waypoint_CPT[i].transform.position.z + (float)(Del_Person_x9 * This_x) / 100f;
                        Del_Person_z6 = (float)Waypoint_CPT[i].transform.position.z + (float)(Del_Person_x10 * This_x) / 100f;
                    }

                    // This is the last of the four sign cases for side B. The nominal distance is
                    // met exactly only for segments along an axis: at 45 degrees This_x = This_z =
                    // 50, and the 5-unit point lands 2.5 × √2 ≈ 3.54 units from the waypoint.
                    if (Waypoint_CPT[i + 1].transform.position.x - Waypoint_CPT[i].transform.position.x < 0f)
                    {
                        Vector3 Vector1 = Waypoint_CPT[i].transform.position;
                        float distance2 = (float)(Del_Person_x7 * This_x) / 100f;
                        // Example: from (0, y, 0) to (−3, y, 1), Del_Person_z2 = −3.75, so side
                        // B's point is (−1.25, y, −3.75), opposite side A's (1.25, y, 3.75).
                        Del_Person_z2 = (float)Waypoint_CPT[i].transform.position.z - (float)(Del_Person_x8 * This_x) / 100f;
                        Del_Person_z4 = (float)Waypoint_CPT[i].transform.position.z - (float)(Del_Person_x9 * This_x) / 100f;
                        Del_Person_z6 = (float)Waypoint_CPT[i].transform.position.z - (float)(Del_Person_x10 * This_x) / 100f;
                    }





                    // Random.Range with two int arguments excludes the upper bound, so Index comes
                    // out 0 or 1 with equal odds. It is drawn once per waypoint, so every row at
                    // that waypoint follows the same layout.
                    int Index = UnityEngine.Random.Range(0, 2);      // diff showup peoples 
                    // Layout 0 rolls once for each of three rows in order of distance, using side
                    // A's points in most cases. Random.Range(0, 100) yields 0 to 99, and only 11
                    // to 99 pass the > 10 test, so each row is filled 89 times in 100. A waypoint
                    // therefore gets zero to three people, independently of its neighbours.
                    if (Index == 0)
                    {
                        // in 10 percent we will not show people
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // for the first person-1
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            // Integer division runs before the multiply, so the threshold is Count
                            // / 3 rounded down, times 2. With 20 waypoints it is 6 × 2 = 12,
                            // letting i = 12 to 18 use six prefabs; 30, 31 and 32 waypoints all
                            // give a threshold of 20.
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                // The int overload yields 1 to 6, one case per prefab, so each of
                                // People_1 to People_6 has odds of 1 in 6. Every value has a case,
                                // so every draw here leads to a spawn.
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    // In this row the six cases differ only in which prefab is
                                    // copied; all of them use side A's 5-unit point.
                                    case 1:
                                        // The copy is placed with no rotation at Waypoint_CPT[i]'s
                                        // height rather than a height sampled at the offset point,
                                        // so its y matches the waypoint even though its x and z
                                        // are offset.
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        // SetParent keeps the world position by default, so moving
                                        // the copy under people groups it there without shifting
                                        // where it was placed.
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                // Before the threshold only People_1 to People_4 are used:
                                // Range(1, 5) yields 1 to 4, each with odds of 1 in 4, and every
                                // value has a case.
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        // Same position as in the six-prefab switch, only with a
                                        // smaller prefab pool; People_5 and People_6 cannot appear
                                        // at these indices.
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }
                        // for the second person-2
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // Second row, using side A's 6-unit point (Del_Person_x5,
                            // Del_Person_z3) in cases 1 to 5. Position_y is read again from the
                            // same waypoint, so all rows at a waypoint share one height.
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            // The late-route test is repeated for each row but depends only on i,
                            // so its outcome is the same for every row at this waypoint.
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        // For the example segment this point is (1.5, y, −4.5): 6
                                        // × 0.25 along x and 6 × 0.75 along z.
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                // Four-prefab choice for the 6-unit row; each of the four cases
                                // uses side A's 6-unit point.
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }
                        // for the third person-3
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // Third and farthest row, at side A's 7-unit point (Del_Person_x3,
                            // Del_Person_z5) in cases 1 to 5, with its own 89-in-100 roll.
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        // For the example segment this point is (1.75, y, −5.25):
                                        // 7 × 0.25 = 1.75 along x and 7 × 0.75 = 5.25 along z from
                                        // the waypoint.
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                // Four-prefab choice for the farthest row before the threshold;
                                // its positions match cases 1 to 4 of the six-prefab branch.
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }
                    }

                    // Layout 1 runs the same three independent rolls, using side B's points in
                    // most cases: first the 5-unit point (Del_Person_x2, Del_Person_z2), then
                    // (Del_Person_x4, Del_Person_z4), then (Del_Person_x6, Del_Person_z6). Across
                    // many waypoints both sides receive people, but the rows at any single
                    // waypoint lean to one side.
                    if (Index == 1)
                    {
                        // in 10 percent we will not show people
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // for the first person-1
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            // This is the same late-route threshold as in layout 0, again rounded
                            // down by integer division before doubling.
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                // Six-prefab switch for the nearest side B row; cases 1 to 5 place
                                // at (Del_Person_x2, Del_Person_z2).
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        // For the example segment, side B's 5-unit point is
                                        // (−1.25, y, 3.75), the reflection of side A's (1.25, y,
                                        // −3.75).
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                // Four-prefab branch for the nearest side B row; each case places
                                // at (Del_Person_x2, Del_Person_z2).
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }


                        // in 10 percent we will not show people
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // Second side B row, at a nominal 6 units; for the example segment the
                            // point is (−1.5, y, 4.5). In this row every case, including People_6,
                            // uses the same point.
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                // Four-prefab choice for the 6-unit side B row, with the same
                                // point in each case.
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }


                        // Third side B row. Its roll is independent of the first two, so a farther
                        // row can be filled while nearer ones stay empty.
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        // For the example segment this point is (−1.75, y, 5.25);
                                        // every case of this switch uses side B's 7-unit point.
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                // Four-prefab choice for the farthest side B row; each case uses
                                // the same point as the six-prefab branch.
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }
                    }

                    // This block lays out six rows in one pass, side A at 5, 6 and 7 units
                    // followed by side B at 5, 6 and 7 units. Each row has its own roll and uses
                    // the same prefab threshold as above.
                    if (Index == 2)
                    {
                        // in 10 percent we will not show people
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // for the first person-1
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }
                        // for the second person-2
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // Side A 6-unit row, matching layout 0's second row case for case.
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x5, Position_y, Del_Person_z3), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }
                        // for the third person-3
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // Side A 7-unit row, matching layout 0's third row case for case.
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x3, Position_y, Del_Person_z5), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }


                        // in 10 percent we will not show people
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // The side B rows begin here, in the same order and with the same
                            // points as layout 1's three rows.
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x, Position_y, Del_Person_z), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x2, Position_y, Del_Person_z2), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }


                        // in 10 percent we will not show people
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            // Side B 6-unit row, with the point (Del_Person_x4, Del_Person_z4) in
                            // every case.
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x4, Position_y, Del_Person_z4), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }


                        // Farthest side B row and the last roll for this waypoint; after it the
                        // inner loop moves on to i + 1.
                        if (UnityEngine.Random.Range(0, 100) > 10)
                        {
                            float Position_y = Waypoint_CPT[i].transform.position.y;
                            if (i >= Waypoint_CPT.Count / 3 * 2)
                            {
                                switch (UnityEngine.Random.Range(1, 7))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                    case 5:
                                        GameObject Person5 = (GameObject)Instantiate(People_5, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person5.transform.SetParent(people.transform);
                                        break;
                                    case 6:
                                        GameObject Person6 = (GameObject)Instantiate(People_6, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person6.transform.SetParent(people.transform);
                                        break;
                                }
                            }
                            else
                            {
                                // Four-prefab choice for the last row, used while i is below Count
                                // / 3 × 2.
                                switch (UnityEngine.Random.Range(1, 5))
                                {
                                    case 1:
                                        GameObject Person1 = (GameObject)Instantiate(People_1, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person1.transform.SetParent(people.transform);
                                        break;
                                    case 2:
                                        GameObject Person2 = (GameObject)Instantiate(People_2, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person2.transform.SetParent(people.transform);
                                        break;
                                    case 3:
                                        GameObject Person3 = (GameObject)Instantiate(People_3, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person3.transform.SetParent(people.transform);
                                        break;
                                    case 4:
                                        GameObject Person4 = (GameObject)Instantiate(People_4, new Vector3(Del_Person_x6, Position_y, Del_Person_z6), Quaternion.identity);
                                        Person4.transform.SetParent(people.transform);
                                        break;
                                }
                            }

                        }
                    }
                }


            }
        }
    }


}
