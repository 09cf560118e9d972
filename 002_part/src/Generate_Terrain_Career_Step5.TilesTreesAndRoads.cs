/*
 * Builds the content of career terrain tiles. LoadTerrain claims a free preset terrain slot, fills
 * its height data from a raw 16-bit file, and creates the tile object T_n under ter. It also
 * creates a tree container with the same name under Trees, then starts tree placement and runs the
 * grass steps. GenerateTrees is a coroutine that scatters tree prefabs around the points in
 * list_CG, spending one physics step per candidate on a trigger sphere so that occupied spots are
 * skipped. GenerateRoads cuts NewlistWaypoint into overlapping chunks, builds one EasyRoads3D road
 * per chunk and then destroys the road waypoint objects. Tiles, tree containers and slot records
 * are matched through the shared name "T_" + number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyRoads3Dv3;
using System.IO;
using System.Linq;
using System;

public partial class Generate_Terrain_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Générer les arbres
    /// </summary>
    /// <returns></returns>
    private IEnumerator GenerateTrees(int k)
    {
        // Every placed tree gets the same random amount added to each axis of its prefab scale, so
        // a prefab at scale 1 ends up between 1.8 and 2.2.
        float minscale = 0.8f, maxscale = 1.2f;
        // Attempts per centre point, so each call makes list_CG.Count * 5 tries; tries that land
        // outside tile k are dropped, not retried.
        int TreeAmount = 5;

        for (int i = 0; i < list_CG.Count; i++)
        {
            for (int j = 0; j < TreeAmount; j++)
            {
                // Vérifier que la nouvelle position du point est dans celui du terrein sélectionné 
                int x = (int) UnityEngine.Random.Range(list_CG[i].x - 180, list_CG[i].x + 180);
                // Candidates fall in a 360 by 360 square around the centre point; the float result
                // is truncated to int, so an x of 99.7 becomes 99.
                int z = (int)UnityEngine.Random.Range(list_CG[i].z - 180, list_CG[i].z + 180);

                // Keeps only points strictly inside the 1000 by 1000 square starting at the local
                // position of tile T_k under ter, which is the size LoadTerrain gives every tile.
                if (x > ter.transform.Find("T_" + k).gameObject.transform.localPosition.x &&
                    x < ter.transform.Find("T_" + k).gameObject.transform.localPosition.x + 1000 &&
                    z > ter.transform.Find("T_" + k).gameObject.transform.localPosition.z &&
                    z < ter.transform.Find("T_" + k).gameObject.transform.localPosition.z + 1000)
                {
                    // Position en y du terrain selon x,z
                    float y = ter.transform.Find("T_" + k).gameObject.GetComponent<Terrain>().SampleHeight(new Vector3(x, 0, z));

                    // Vérifier que le point ne rentre pas en collision avec un objet
                    GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    sphere.transform.position = new Vector3(0, 0, 0);
                    // The collider is a trigger and the Rigidbody ignores gravity, so the probe
                    // stays where it is placed while still taking part in trigger detection.
                    sphere.GetComponent<Collider>().isTrigger = true;
                    sphere.AddComponent<Rigidbody>();
                    sphere.GetComponent<Rigidbody>().useGravity = false;
                    sphere.AddComponent<Check_Collider>();
                    sphere.transform.position = new Vector3(x, y, z);
                    // Waits one physics step so Check_Collider can record an overlap at the new
                    // spot before check_collision is read; every in-bounds try therefore costs one
                    // fixed update.
                    yield return new WaitForFixedUpdate();

                    if (sphere.GetComponent<Check_Collider>().check_collision != 1)
                    {
                        // Random.Range on ints excludes the upper bound, so c runs from 0 to 99
                        // and the three bands below pick Arbres_1, Arbres_2 and Arbres_3 with
                        // chances of 40%, 40% and 20%.
                        int c = UnityEngine.Random.Range(0, 100);
                        float fl = UnityEngine.Random.Range(minscale, maxscale);
                        Vector3 v = new Vector3(fl, fl, fl);

                        if (c >= 0 && c < 40)
                        {
                            GameObject go1 = Instantiate(Arbres_1, new Vector3(x, y, z), Quaternion.identity);
                            go1.transform.localScale += v;
                            // Parented under the container named T_k that LoadTerrain creates
                            // under Trees before it starts this coroutine.
                            go1.transform.SetParent(Trees.transform.Find("T_" + k));
                        }

                        if (c >= 40 && c < 80)
                        {
                            GameObject go2 = Instantiate(Arbres_2, new Vector3(x, y, z), Quaternion.identity);
                            go2.transform.localScale += v;
                            go2.transform.SetParent(Trees.transform.Find("T_" + k));
                        }

                        if (c >= 80 && c <= 100)
                        {
                            GameObject go3 = Instantiate(Arbres_3, new Vector3(x, y, z), Quaternion.identity);
                            go3.transform.localScale += v;
                            go3.transform.SetParent(Trees.transform.Find("T_" + k));
                        }
                    }

                    // Destroy de le point "sphere"
                    if (sphere)
                        Destroy(sphere);

                }

                
            }

        }
    }

    /// <summary>
    /// Copier un detail et ses paramètres
    /// </summary>
    /// <param name="original"></param>
    /// <returns></returns>
    private static DetailPrototype[] CloneDetailPrototypes(DetailPrototype[] original)
    {
        // Builds a fresh DetailPrototype for each entry, carrying only the listed settings;
        // properties that are not copied keep the DetailPrototype defaults. An empty array gives
        // an empty result.
        DetailPrototype[] newDetails = new DetailPrototype[original.Length];
        for (int i = 0; i < original.Length; i++)
        {
            newDetails[i] = new DetailPrototype
            {
                dryColor = original[i].dryColor,
                healthyColor = original[i].healthyColor,
                maxHeight = original[i].maxHeight,
                maxWidth = original[i].maxWidth,
                minHeight = original[i].minHeight,
                minWidth = original[i].minWidth,
                noiseSpread = original[i].noiseSpread,
                prototype = original[i].prototype,
                prototypeTexture = original[i].prototypeTexture,
                renderMode = original[i].renderMode,
                usePrototypeMesh = original[i].usePrototypeMesh
            };
        }
        return newDetails;
    }

    /// <summary>
    /// Charger le terrain de Unity comme un "cloner"
    /// </summary>
    /// <param name="aFileName"></param>
    /// <param name="number"></param>
    private void LoadTerrain(string aFileName, int number)
    {
        // Gen records the tile name and its tree and grass flags, and is added to
        // Detail_Career_Step5.List_Gen_Terrain below.
        Gen_Terrain Gen = new Gen_Terrain();
        // Replaced by a preset terrain's data when a free slot is found; if all twelve slots of
        // Copy_Terrain are taken, this new empty TerrainData is used instead.
        TerrainData data = new TerrainData();

        // Choisir un Terrain et modifier les données du Job 
        for (int index = 0; index < 12; index++)
        {
            // A slot holding an empty string counts as free. The first free slot is claimed by
            // writing the tile name into it, and the break after the switch stops the search, so
            // each call takes one slot.
            if (Detail_Career_Step5.Copy_Terrain[index] == "")
            {
                switch (index)
                {
                    case 0:
                        // TerrainData is a shared object, so the changes below also alter the data
                        // of Copy_T1, and likewise for the other cases.
                        data = Copy_T1.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 1:
                        data = Copy_T2.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 2:
                        data = Copy_T3.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 3:
                        data = Copy_T4.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 4:
                        data = Copy_T5.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 5:
                        data = Copy_T6.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 6:
                        data = Copy_T7.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 7:
                        data = Copy_T8.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 8:
                        data = Copy_T9.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 9:
                        data = Copy_T10.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 10:
                        data = Copy_T11.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                    case 11:
                        data = Copy_T12.terrainData;
                        Detail_Career_Step5.Copy_Terrain[index] = "T_" + number;
                        break;
                }
                break;
            }
        }

        // Every tile is 1000 by 1000 units across and yRes high, with a heightmap of HMR by HMR
        // samples and a detail map of 512 with 32 per patch.
        data.heightmapResolution = HMR;
        data.size = new Vector3(1000, yRes, 1000);
        data.SetDetailResolution(512, 32);

        // Chargement du terrain avec le nom du fichier
        float[,] heights = new float[HMR, HMR];
        // The file must hold at least HMR * HMR unsigned 16-bit little-endian values, stored row
        // by row; a shorter file makes ReadUInt16 throw EndOfStreamException.
        using (var reader = new BinaryReader(File.OpenRead(aFileName)))
        {
            for (int y = 0; y < HMR; y++)
            {
                for (int x = 0; x < HMR; x++)
                {
                    // Scales to the 0..1 range that SetHeights expects: 65535 gives 1, the full
                    // yRes height, and 32768 gives about 0.5.
                    float h = reader.ReadUInt16() / 65535.0f;
                    // Stored as [y, x] because SetHeights indexes rows first.
                    heights[y, x] = h;
                }
            }
        }
        data.SetHeights(0, 0, heights);

        // Copie du terrain & création du terrain dans Ride World
        GameObject TerrainObject = Terrain.CreateTerrainGameObject(data);
        TerrainObject.name = "T_" + number;
        // number is 1-based, so tile 3 reads T_x[2] and T_z[2] from the course data.
        TerrainObject.transform.position = new Vector3(Detail_Career_Step5.Parcours.T_x[number-1], 0, Detail_Career_Step5.Parcours.T_z[number-1]);
        TerrainObject.transform.SetParent(ter.transform);     // Parent -> ter
        TerrainObject.layer = 9;
        TerrainObject.AddComponent<Paint_Terrain_Career_Step5>();

        // Copier tous les arbres et les remplacer par les arbres de la collection
        GameObject Tree = new GameObject();
        Tree.name = "T_" + number;
        Tree.transform.SetParent(Trees.transform);
        Gen.Name = Tree.name;

        // Si le terrain à des arbres
        Gen.Trees = 1;
        // Si le terrain à de l'herbe 
        Gen.Grass = 1;

        Detail_Career_Step5.List_Gen_Terrain.Add(Gen);

        // TerrainData (les arbres/herbes) - Instanciation dans le terrain
        StartCoroutine(GenerateTrees(number));
        GenerateGrass(number);
        RemoveGrass(number);
    }

    /// <summary>
    /// Générer les Road sur les terrain sur le Waypoint choisi
    /// </summary>
    private void GenerateRoads()
    {
        // Each entry is the marker array for one road.
        var random_Length = new List<Vector3[]>();
        int length = 0, length_Number = 0;
        var roadNetwork = new ERRoadNetwork();

        // Coupe des routes Waypoint car c’est trop long
        for (int i = 0; i < NewlistWaypoint.Count; i++)
        {
            // Every 1000th waypoint closes a chunk. With 2500 waypoints the chunks are indexes
            // 0..999 and 998..1999, and the remainder 1998..2499 is added after the loop; with
            // exactly 2000, length ends at 0 and no remainder road is made.
            length++;
            if (length == 1000)
            {
                Vector3[] roadMarkerPositions;

                // Ajout des points entre 2 longueurs
                if (length_Number == 0)
                {
                    roadMarkerPositions = new Vector3[1000];
                    for (int y = 0 + length_Number * 1000; y < 1000 + length_Number * 1000; y++)
                        roadMarkerPositions[y] = NewlistWaypoint[y];
                }
                else
                {
                    // Chunks after the first begin with the last two points of the previous chunk
                    // so that consecutive roads join, which makes the array 1002 entries long.
                    roadMarkerPositions = new Vector3[1000 + 2];
                    for (int y = -2 + length_Number * 1000; y < 1000 + length_Number * 1000; y++)
                        roadMarkerPositions[y + 2 - length_Number * 1000] = NewlistWaypoint[y];
                }

                // Ajout à la liste ds points
                random_Length.Add(roadMarkerPositions);
                length_Number++;
                length = 0;
            }
        }

        // Si des points sont en trop à la fin 
        if (length > 0)
        {
            // With fewer than 1000 waypoints the whole list becomes a single road; an empty list
            // makes no road at all.
            if (length_Number == 0)
            {
                Vector3[] Pointt = new Vector3[NewlistWaypoint.Count];
                for (int y = 0; y < NewlistWaypoint.Count; y++)
                    Pointt[y] = NewlistWaypoint[y];
                random_Length.Add(Pointt);
            }
            else
            {
                // Holds the remaining length points plus the two overlap points taken from the end
                // of the last full chunk.
                Vector3[] roadMarkerPositions = new Vector3[length + 2];
                for (int y = -2; y < length; y++)
                    roadMarkerPositions[y + 2] = NewlistWaypoint[y + length_Number * 1000];

                // Ajout à la liste ds points
                random_Length.Add(roadMarkerPositions);
            }
        }

        // Tous les attributs de la route
        var roadType = new ERRoadType();
        float Width_Road = 0.2f * 30f;  //30f -> 6m
        roadType.roadWidth = Width_Road;
        roadType.roadMaterial = Resources.Load("Materials/roads/road material") as Material;
        roadType.layer = 1;
        roadType.tag = "MyRoad";

        // Créer les Routes avec le Script Code d’Easy Road 3D
        for (int i = 0; i < random_Length.Count; i++)
        {
            // Road i is built from chunk i and named road_i, so L_ERR keeps the roads in chunk
            // order.
            ERRoad newRoad = roadNetwork.CreateRoad("road_" + i, roadType, random_Length[i]);

            // Ajout de la route à la liste
            L_ERR.Add(newRoad);
        }

        roadNetwork.SetRaiseOffset(0.03f);              // 0.03f par défaut
        // Building comes after every road is created and the raise offset is set, so all roads are
        // built with that offset.
        roadNetwork.BuildRoadNetwork();

        // Destroy des waypoint des routes
        for (int w = 0; w < Point_Road.Count; w++)
            Destroy(Point_Road[w]);

        // Placer les objets sur la piste
        if (Compte.MCompte.Quality >= 3)
            PlacementPublic();
    }

    /// <summary>
    /// detroy les Waypoints et les Routes de Paint
    /// </summary>
    private void DestroyWaypoint_Roads_paint()
    {
        // Destroys every object in Point, then the Waypoints_Road_Paint object; the check skips
        // that object when it is missing or already destroyed.
        for (int y = 0; y < Point.Count(); y++)
            Destroy(Point[y]);

        if (Waypoints_Road_Paint)
            Destroy(Waypoints_Road_Paint);
    }
}
