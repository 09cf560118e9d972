/*
 * Places two trucks and three TV objects on the terrain to either side of the segment from
 * Detail_Career_Step5.points[0] to points[1]. PlacementCamions computes a sideways offset from the
 * segment's direction. It puts Truck1, TV1 and TV3 on one side and Truck2 and TV2 on the mirrored
 * side. Each object's height comes from the terrain child named T_1. The method reads points[0]
 * and points[1] and overwrites the position and rotation of all five objects.
 */
using System.IO.Compression;
using UnityEngine.UI;
using UnityEngine;

public partial class Generate_Terrain_Career_Step5 : MonoBehaviour
{
    void PlacementCamions()
    {
        // Placement camion respondeur
        float x = 0;
        float z = 0;


        float x3 = 0;
        float z3 = 0;


        float x4 = 0;
        float z4 = 0;

        float x5 = 0;
        float z5 = 0;


        float x6 = 0;
        float z6 = 0;

        // Calcul proportion dist
        float abs_x = Mathf.Abs(Detail_Career_Step5.points[1].position.x - Detail_Career_Step5.points[0].position.x);
        float abs_z = Mathf.Abs(Detail_Career_Step5.points[1].position.z - Detail_Career_Step5.points[0].position.z);

        // The proportions are each axis's share of the Manhattan distance, as percentages that add
        // up to 100; if both points share x and z, totaldist is 0 and the proportions become NaN.
        float totaldist = abs_x + abs_z;
        float proportion_x = abs_x / totaldist;
        float proportion_z = abs_z / totaldist;

        proportion_x *= 100f;
        proportion_z *= 100f;

        // Difference entre les deux
        float resultZ_Z1 = Detail_Career_Step5.points[1].position.z - Detail_Career_Step5.points[0].position.z;
        if (resultZ_Z1 >= 0)
        {
            // The x offset uses the z share and the z offset uses the x share, so the offset is
            // perpendicular to the segment. For example, points (0,0) to (30,10) give proportion_x
            // 75 and proportion_z 25, so x = 5, x4 = 2.5 and x6 = 3.75.
            x = Detail_Career_Step5.points[0].position.x + (20f * proportion_z) / 100f;
            x4 = Detail_Career_Step5.points[0].position.x + (10f * proportion_z) / 100f;
            x6 = Detail_Career_Step5.points[0].position.x + (15f * proportion_z) / 100f;

        }

        if (resultZ_Z1 < 0)
        {
            x = Detail_Career_Step5.points[0].position.x - (20f * proportion_z) / 100f;
            x4 = Detail_Career_Step5.points[0].position.x - (10f * proportion_z) / 100f;
            x6 = Detail_Career_Step5.points[0].position.x - (15f * proportion_z) / 100f;

        }

        float resultX_Z1 = Detail_Career_Step5.points[1].position.x - Detail_Career_Step5.points[0].position.x;
        // The sign here is the opposite of the x rule. With the same example, z = -15 and z4 =
        // -7.5, so the offset (5,-15) is at right angles to the direction (30,10).
        if (resultX_Z1 >= 0)
        {
            z = Detail_Career_Step5.points[0].position.z - (20f * proportion_x) / 100f;
            z4 = Detail_Career_Step5.points[0].position.z - (10f * proportion_x) / 100f;
            // z6 uses the 20 factor like z, while x6 uses 15, so TV3 does not lie on the same
            // perpendicular line as Truck1 and TV1.
            z6 = Detail_Career_Step5.points[0].position.z - (20f * proportion_x) / 100f;
        }

        if (resultX_Z1 < 0)
        {
            z = Detail_Career_Step5.points[0].position.z + (20f * proportion_x) / 100f;
            z4 = Detail_Career_Step5.points[0].position.z + (10f * proportion_x) / 100f;
            z6 = Detail_Career_Step5.points[0].position.z + (20f * proportion_x) / 100f;
        }

        // Change orientation ressu
        float test2 = ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().SampleHeight(new Vector3((int)x, 0, (int)z));
        // SampleHeight is given the coordinates truncated toward zero. The object is placed at
        // ground level before aiming, so the look direction is measured from the terrain surface.
        Truck1.transform.position = new Vector3(x, test2, z);
        Vector3 relativePosition = (Detail_Career_Step5.points[1].position) - Truck1.transform.position;
        // LookRotation keeps the height difference to points[1], so the object can tilt. The
        // following Rotate turns it a quarter turn about its own vertical axis.
        Truck1.transform.rotation = Quaternion.LookRotation(relativePosition);
        Truck1.transform.Rotate(0.0f, 90f, 0.0f, Space.Self);



        // The 0.9 lift is applied only after the rotation is set, so it does not change the aim.
        Truck1.transform.position = new Vector3(x, test2 + 0.9f, z);


        // Placement TV 1
        test2 = ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().SampleHeight(new Vector3((int)x4, 0, (int)z4));
        TV1.transform.position = new Vector3(x4, test2, z4);

        relativePosition = (Detail_Career_Step5.points[1].position) - TV1.transform.position;
        TV1.transform.rotation = Quaternion.LookRotation(relativePosition);
        TV1.transform.Rotate(0.0f, 90f, 0.0f, Space.Self);

        TV1.transform.position = new Vector3(x4, test2, z4);


        // Placement TV 3

        test2 = ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().SampleHeight(new Vector3((int)x6, 0, (int)z6));
        TV3.transform.position = new Vector3(x6, test2, z6);

        relativePosition = (Detail_Career_Step5.points[1].position) - TV3.transform.position;
        TV3.transform.rotation = Quaternion.LookRotation(relativePosition);
        TV3.transform.Rotate(0.0f, 90f, 0.0f, Space.Self);

        TV3.transform.position = new Vector3(x6, test2, z6);



        // These offsets mirror the first side. In the example, Truck2 ends up at (-5, 15) and TV2
        // at (-2.5, 7.5).
        if (resultZ_Z1 >= 0)
        {
            x3 = Detail_Career_Step5.points[0].position.x - (20f * proportion_z) / 100f;
            x5 = Detail_Career_Step5.points[0].position.x - (10f * proportion_z) / 100f;
        }

        if (resultZ_Z1 < 0)
        {
            x3 = Detail_Career_Step5.points[0].position.x + (20f * proportion_z) / 100f;
            x5 = Detail_Career_Step5.points[0].position.x + (10f * proportion_z) / 100f;
        }

        if (resultX_Z1 >= 0)
        {
            z3 = Detail_Career_Step5.points[0].position.z + (20f * proportion_x) / 100f;
            z5 = Detail_Career_Step5.points[0].position.z + (10f * proportion_x) / 100f;
        }

        if (resultX_Z1 < 0)
        {
            z3 = Detail_Career_Step5.points[0].position.z - (20f * proportion_x) / 100f;
            z5 = Detail_Career_Step5.points[0].position.z - (10f * proportion_x) / 100f;
        }


        // truck 2
        test2 = ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().SampleHeight(new Vector3((int)x3, 0, (int)z3));
        Truck2.transform.position = new Vector3(x3, test2, z3);
        Truck2.transform.position = new Vector3(x3, test2 + 0.9f, z3);
        // Truck2 does not face points[1]. Its rotation is reset and then given a fixed yaw of 65
        // degrees in world terms.
        Truck2.transform.rotation = Quaternion.Euler(0, 0, 0);

        Truck2.transform.Rotate(0.0f, 65, 0.0f, Space.Self);

        // TV 2
        test2 = ter.transform.Find("T_1").gameObject.GetComponent<Terrain>().SampleHeight(new Vector3((int)x5, 0, (int)z5));
        TV2.transform.position = new Vector3(x5, test2, z5);

        relativePosition = (Detail_Career_Step5.points[1].position) - TV2.transform.position;
        // TV2 is aimed the same way as TV1 and TV3. It is not lifted above the sampled height.
        TV2.transform.rotation = Quaternion.LookRotation(relativePosition);

        TV2.transform.Rotate(0.0f, 90f, 0.0f, Space.Self);

    }

}
