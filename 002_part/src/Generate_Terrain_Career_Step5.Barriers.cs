/*
 * Moves thirty existing barrier objects beside a chain of waypoints, then repaints the alphamap of
 * the terrain child "T_1" with a square of a second texture layer. PlacementBarrieres reads
 * Waypoint_CPT one segment at a time. For each sampled segment it offsets a point sideways and
 * moves one object from B1–B15 to one side and one from B16–B30 to the other, turning each to
 * follow the segment. PlacementBeton maps the world position of the first entry of
 * Detail_Career_Step5.points into alphamap cells and overwrites the whole splat map in one
 * SetAlphamaps call. Both methods only read positions, so the waypoints, the points and the
 * terrain must already be in place when they run.
 */
using UnityEngine;
using PathCreation;


public partial class Generate_Terrain_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Each pass of the first loop computes a point to the right of segment (j-1 → j), anchored at
    /// waypoint j-1. Each pass of the second loop computes a point to the left, anchored at
    /// waypoint j. So every sampled segment gets a barrier at its start on one side and another at
    /// its end on the other side.
    /// </summary>
    void PlacementBarrieres()
    {
        // These are declared outside the loops and overwritten on each pass. Each pair of sign
        // tests below is exhaustive, so for finite coordinates both values are set on every pass.
        float x = 0;
        float z = 0;
        float x1 = 0;
        float z1 = 0;
        float distance1;
        float distance2;

        // j starts at 6 and rises by 3, so the segments used end at waypoints 6, 9, …, 48. Only
        // every third segment is sampled, and Waypoint_CPT needs at least 49 entries.
        int j = 6;

        // Fifteen passes, one for each of B1…B15.
        for (int i = 0; i < 15; i++)
        {          

            // distance1 and distance2 are the percentage shares of |dx| and |dz| in |dx| + |dz|
            // for the segment, so together they sum to 100. Waypoints j-1 and j must differ in x
            // or z, or the denominator is zero. Example: dx = 3 and dz = 4 give distance1 ≈ 42.86
            // and distance2 ≈ 57.14.
            distance1 = Mathf.Abs(Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x) / (Mathf.Abs(Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z)) * 100;
            distance2 = Mathf.Abs(Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z) / (Mathf.Abs(Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z)) * 100;

            // The four ifs build the offset 4.5 · (dz, −dx) / (|dx| + |dz|), which is
            // perpendicular to the segment's horizontal direction and points to its right. For dx
            // = 3, dz = 4 this gives x = x(j-1) + 2.571 and z = z(j-1) − 1.929. The weights share
            // a Manhattan denominator, so the offset is 4.5 long only along an axis; it shrinks to
            // about 3.18 on a 45° diagonal and is about 3.21 in the example.
            if (Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z >= 0)
            {
                x = Waypoint_CPT[j - 1].transform.position.x + (float)(4.5 * distance2) / 100;
            }
            if (Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z < 0)
            {
                x = Waypoint_CPT[j - 1].transform.position.x - (float)(4.5 * distance2) / 100;
            }
            // The sign of dx picks the z direction: dx ≥ 0 moves z down and dx < 0 moves z up. A
            // zero dx or dz falls into the ≥ 0 branch but adds nothing, because its weight is 0.
            if (Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x >= 0)
            {
                z = Waypoint_CPT[j - 1].transform.position.z - (float)(4.5 * distance1) / 100;
            }
            if (Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x < 0)
            {
                z = Waypoint_CPT[j - 1].transform.position.z + (float)(4.5 * distance1) / 100;
            }
            // The height comes from waypoint j, while x and z are anchored at j-1, so on a slope
            // the barrier sits at the end waypoint's height. The variable holds that single y
            // value.
            float average = Waypoint_CPT[j].transform.position.y;

            // The chain of ifs maps loop index i = 0…14 onto the fields B1…B15, one to one. Every
            // branch does the same position and rotation work on its own object.
            if (i == 0)
            {
                B1.transform.position = new Vector3(x, average, z);
                // Forward is the 3D unit direction from waypoint j-1 to j, so climbs and descents
                // tilt the barrier.
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                // Crossing world up with forward gives a horizontal vector at right angles to the
                // segment. Crossing that with forward again gives a vector in the segment's
                // vertical plane, at right angles to it. For a level forward of (0, 0, 1) the
                // steps give (1, 0, 0) and then (0, −1, 0), so this up points downward. A vertical
                // segment makes the first cross product zero and leaves no usable up vector.
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                // A fixed turn of 180° about x and 90° about y that orients the barrier model
                // within the frame built from the segment.
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                // The adjustment is multiplied on the right, so it acts in the local frame of the
                // look rotation whatever the segment's heading. Every barrier gets the same
                // correction.
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B1.transform.rotation = post;
            }
            if (i == 1)
            {
                B2.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B2.transform.rotation = post;

            }
            if (i == 2)
            {
                B3.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B3.transform.rotation = post;

            }
            if (i == 3)
            {
                B4.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B4.transform.rotation = post;

            }
            if (i == 4)
            {
                B5.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B5.transform.rotation = post;

            }
            if (i == 5)
            {
                B6.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B6.transform.rotation = post;

            }
            if (i == 6)
            {
                B7.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B7.transform.rotation = post;

            }
            if (i == 7)
            {
                B8.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B8.transform.rotation = post;

            }
            if (i == 8)
            {
                B9.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B9.transform.rotation = post;

            }
            if (i == 9)
            {
                B10.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B10.transform.rotation = post;

            }
            if (i == 10)
            {
                B11.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B11.transform.rotation = post;

            }
            if (i == 11)
            {
                B12.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B12.transform.rotation = post;

            }
            if (i == 12)
            {
                B13.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B13.transform.rotation = post;

            }
            if (i == 13)
            {
                B14.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B14.transform.rotation = post;

            }
            if (i == 14)
            {
                B15.transform.position = new Vector3(x, average, z);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B15.transform.rotation = post;

            }
            // Moves on to the next sampled segment. The last pass (i = 14) reads waypoints 47 and
            // 48.
            j = j + 3;
        }

        // Restarts at the same segments, so B(k+15) shares B(k)'s segment and gets the same
        // rotation.
        j = 6;
        // Fifteen passes, one for each of B16…B30.
        for (int i = 0; i < 15; i++)
        {


            // The same percentage weights as in the first loop, with the same requirement that the
            // segment has nonzero horizontal length.
            distance1 = Mathf.Abs(Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x) / (Mathf.Abs(Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z)) * 100;
            distance2 = Mathf.Abs(Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z) / (Mathf.Abs(Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x) + Mathf.Abs(Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z)) * 100;

            // The signs are mirrored from the first loop. This gives the offset 4.5 · (−dz, dx) /
            // (|dx| + |dz|), which points to the left of travel and is added to waypoint j rather
            // than j-1. For dx = 3, dz = 4 this gives x1 = x(j) − 2.571.
            if (Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z >= 0)
            {
                x1 = Waypoint_CPT[j].transform.position.x - (float)(4.5 * distance2) / 100;
            }
            if (Waypoint_CPT[j].transform.position.z - Waypoint_CPT[j - 1].transform.position.z < 0)
            {
                x1 = Waypoint_CPT[j].transform.position.x + (float)(4.5 * distance2) / 100;
            }
            if (Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x >= 0)
            {
                // Here dx ≥ 0 raises z1, where the first loop lowered z. For dx = 3, dz = 4, z1 =
                // z(j) + 1.929. A zero dx or dz still adds nothing.
                z1 = Waypoint_CPT[j].transform.position.z + (float)(4.5 * distance1) / 100;
            }
            if (Waypoint_CPT[j].transform.position.x - Waypoint_CPT[j - 1].transform.position.x < 0)
            {
                z1 = Waypoint_CPT[j].transform.position.z - (float)(4.5 * distance1) / 100;
            }
            // The height again comes from waypoint j, which is now also the horizontal anchor.
            float average = Waypoint_CPT[j].transform.position.y;

            // i = 0…14 selects B16…B30. The rotation is computed exactly as in the first loop, so
            // each left-side barrier faces the same way as its right-side partner.
            if (i == 0)
            {
                B16.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B16.transform.rotation = post;
            }
            if (i == 1)
            {
                B17.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B17.transform.rotation = post;

            }
            if (i == 2)
            {
                B18.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B18.transform.rotation = post;

            }
            if (i == 3)
            {
                B19.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B19.transform.rotation = post;

            }
            if (i == 4)
            {
                B20.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B20.transform.rotation = post;

            }
            if (i == 5)
            {
                B21.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B21.transform.rotation = post;

            }
            if (i == 6)
            {
                B22.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B22.transform.rotation = post;

            }
            if (i == 7)
            {
                B23.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B23.transform.rotation = post;

            }
            if (i == 8)
            {
                B24.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B24.transform.rotation = post;

            }
            if (i == 9)
            {
                B25.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B25.transform.rotation = post;

            }
            if (i == 10)
            {
                B26.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B26.transform.rotation = post;

            }
            if (i == 11)
            {
                B27.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B27.transform.rotation = post;

            }
            if (i == 12)
            {
                B28.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B28.transform.rotation = post;

            }
            if (i == 13)
            {
                B29.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B29.transform.rotation = post;

            }
            if (i == 14)
            {
                B30.transform.position = new Vector3(x1, average, z1);
                Vector3 referenceForward = (Waypoint_CPT[j].transform.position - Waypoint_CPT[j - 1].transform.position).normalized;
                Vector3 referenceUp = Vector3.Cross(Vector3.Cross(Vector3.up, referenceForward), referenceForward).normalized;
                Quaternion adjust = Quaternion.Euler(180, 90, 0);
                Quaternion post = Quaternion.LookRotation(referenceForward, referenceUp) * adjust;
                B30.transform.rotation = post;

            }
            // The same stride of 3 as in the first loop.
            j = j + 3;
        }


    }

    /// <summary>
    /// Resets the splat map of terrain "T_1" so that texture layer 0 covers everything. Then it
    /// paints a 40 × 40 cell square of layer 6 around the first path point. Each call replaces the
    /// whole alphamap, so any earlier painting on any layer is lost.
    /// </summary>
    void PlacementBeton()
    {
        int concretex;
        int concretez;

        // The weight array is sized from the terrain's alphamap width, height and layer count. Its
        // elements start at 0, so every layer other than the ones written below has zero weight.
        float[,,] Type_Beton = new float[(int)ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().terrainData.alphamapWidth, (int)ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().terrainData.alphamapHeight, (int)ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().terrainData.alphamapLayers];

        // The fill covers a fixed 512 × 512 cells, so the alphamap must be at least that large.
        // Every cell gets the same value, so the [xt, zt] index order here has no effect.
        for (int zt = 0; zt < 512; zt++)
        {
            for (int xt = 0; xt < 512; xt++)
            {
                Type_Beton[xt, zt, 0] = 1;
            }
        }
        // The offset of the first path point from the terrain origin, in world units. x and z are
        // each truncated to int before the subtraction.
        concretex = (int)Detail_Career_Step5.points[0].transform.position.x - (int)ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().transform.position.x;
        concretez = (int)Detail_Career_Step5.points[0].transform.position.z - (int)ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().transform.position.z;
        // Converts world units to alphamap cells at 512 cells per 1000 units, with integer
        // division truncating toward zero. Example: point x = 600 and terrain x = 100 give 500,
        // then 500 · 512 / 1000 = 256.
        concretex = (concretex * 512) / 1000;
        concretez = (concretez * 512) / 1000;
        // Covers x from concretex − 20 to concretex + 19, and z the same way. This is a 40 × 40
        // square whose centre sits half a cell below the mapped point on each axis.
        for (int x = (concretex) - 20; x < (concretex) + 20; x++)
        {
            for (int z = (concretez) - 20; z < (concretez) + 20; z++)
            {
                // Cells outside 0…511 are skipped, so a point near the terrain edge yields a
                // clipped square instead of an out-of-range index.
                if (x >= 0 && x < 512 && z >= 0 && z < 512)
                {
                    // Indexed [z, x] because SetAlphamaps reads the first index as the row along
                    // the terrain's z axis and the second along x.
                    Type_Beton[z, x, 0] = 0;
                    // Clearing layer 0 and setting layer 6 to full keeps each cell's weights
                    // summing to 1. The terrain needs at least seven alphamap layers for this
                    // index to exist.
                    Type_Beton[z, x, 6] = 1;
                }
            }
        }
        // Writes the whole array starting at cell (0, 0), so it replaces the entire splat map, not
        // just the square.
        ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().terrainData.SetAlphamaps(0, 0, Type_Beton);

    }


}
