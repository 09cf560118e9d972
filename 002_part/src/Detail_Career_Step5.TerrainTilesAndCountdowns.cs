/*
 * Streams the course terrain around the rider and runs a few per-call counters for the race.
 * Chargement_Cartes_Terrain compares each existing tile and each course tile against nine sample
 * points round the rider, keeping nearby tiles, freeing far ones and passing missing tile indexes
 * to a builder callback. Creation_Carte is a coroutine that builds one tile from a raw heightmap
 * on a borrowed template TerrainData, paints grass and places trees over several physics steps,
 * and only then records the tile in List_Gen_Terrain. The loader and builder share three things:
 * the 12-slot Copy_Terrain name array (the builder claims a slot, the loader releases it), the
 * Gen_Terrain record list, and the "T_n" naming of children under Ter and Trees. The remaining
 * methods count pedalling stops, count down the end-of-race delay before resetting the time scale,
 * and create waypoints in batches of up to 50 per call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Loads and frees 1000 x 1000 terrain tiles around the rider. The rider's position and the
    /// eight points 500 units away on x, z and both diagonals form a 3 x 3 sample grid. Any tile
    /// that holds one of the nine samples stays active or gets built, so the tile underfoot and the
    /// tiles the rider is about to reach are always ready. Creation_Carte(i) builds tile i; the
    /// training ride uses it with its own tiles and builder.
    /// </summary>
    internal static void Chargement_Cartes_Terrain(Vector3 position_ht, GameObject ter, GameObject trees, Serialize_Parcours parcours,
        List<Gen_Terrain> list_gen_terrain, string[] copy_terrain, System.Action<int> creation_carte)
    {
        // First pass over tiles that already exist. Unity's Destroy takes effect at the end of the
        // frame, so childCount and GetChild(i) stay stable through this loop even after a tile is
        // destroyed below.
        for (int i = 0; i < ter.transform.childCount; i++)
        {
            string name_trouve = "";
            // Set to 1 if any of the nine samples falls on this child, which marks it as needed.
            int vuidefini = 0;

            // Each of the nine tests is the same closed-interval check of one sample against the
            // tile square [x, x + 1000] by [z, z + 1000]. For example, with the rider at (1200,
            // 300), the samples use x in {700, 1200, 1700} and z in {-200, 300, 800}. The tile at
            // (0, 0) is kept by (700, 300), the tile at (1000, 0) by the rider's own position, and
            // the tile at (2000, 0) by none, because 1700 < 2000. Edges are inclusive, so a sample
            // at exactly x = 1000 keeps both neighbouring tiles.
            if (position_ht.x >= ter.transform.GetChild(i).position.x
        && position_ht.x <= ter.transform.GetChild(i).position.x + 1000
        && position_ht.z >= ter.transform.GetChild(i).position.z
        && position_ht.z <= ter.transform.GetChild(i).position.z + 1000)
            {
                // This method only ever turns tiles on. A tile that is out of reach is destroyed
                // further down, not deactivated.
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }
            if (position_ht.x >= ter.transform.GetChild(i).position.x
                && position_ht.x <= ter.transform.GetChild(i).position.x + 1000
                && position_ht.z + 500 >= ter.transform.GetChild(i).position.z
                && position_ht.z + 500 <= ter.transform.GetChild(i).position.z + 1000)
            {
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }
            if (position_ht.x >= ter.transform.GetChild(i).position.x
                && position_ht.x <= ter.transform.GetChild(i).position.x + 1000
                && position_ht.z - 500 <= ter.transform.GetChild(i).position.z + 1000
                && position_ht.z - 500 >= ter.transform.GetChild(i).position.z)
            {
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }
            if (position_ht.z >= ter.transform.GetChild(i).position.z
                && position_ht.z <= ter.transform.GetChild(i).position.z + 1000
                && position_ht.x + 500 >= ter.transform.GetChild(i).position.x
                && position_ht.x + 500 <= ter.transform.GetChild(i).position.x + 1000)
            {
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }
            if (position_ht.z >= ter.transform.GetChild(i).position.z
                && position_ht.z <= ter.transform.GetChild(i).position.z + 1000
                && position_ht.x - 500 <= ter.transform.GetChild(i).position.x + 1000
                && position_ht.x - 500 >= ter.transform.GetChild(i).position.x)
            {
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }
            if (position_ht.x + 500 >= ter.transform.GetChild(i).position.x
                && position_ht.x + 500 <= ter.transform.GetChild(i).position.x + 1000
                && position_ht.z - 500 <= ter.transform.GetChild(i).position.z + 1000
                && position_ht.z - 500 >= ter.transform.GetChild(i).position.z)
            {
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }
            if (position_ht.x + 500 >= ter.transform.GetChild(i).position.x
                && position_ht.x + 500 <= ter.transform.GetChild(i).position.x + 1000
                && position_ht.z + 500 >= ter.transform.GetChild(i).position.z
                && position_ht.z + 500 <= ter.transform.GetChild(i).position.z + 1000)
            {
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }
            if (position_ht.x - 500 <= ter.transform.GetChild(i).position.x + 1000
                && position_ht.x - 500 >= ter.transform.GetChild(i).position.x
                && position_ht.z - 500 <= ter.transform.GetChild(i).position.z + 1000
                && position_ht.z - 500 >= ter.transform.GetChild(i).position.z)
            {
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }
            if (position_ht.x - 500 <= ter.transform.GetChild(i).position.x + 1000
                && position_ht.x - 500 >= ter.transform.GetChild(i).position.x
                && position_ht.z + 500 >= ter.transform.GetChild(i).position.z
                && position_ht.z + 500 <= ter.transform.GetChild(i).position.z + 1000)
            {
                ter.transform.GetChild(i).gameObject.SetActive(true);
                vuidefini = 1;
            }

            name_trouve = ter.transform.GetChild(i).gameObject.name;
            // No sample touched this tile, so it becomes a candidate for removal.
            if (vuidefini == 0)
            {
                // A tile with no record in list_gen_terrain is left alone. creation_carte adds
                // that record only after it has placed the grass and the trees, so a tile that is
                // still being built cannot be destroyed here.
                if (list_gen_terrain.Find(x => x.Name == name_trouve) != null)
                {
                    // Both flags must be 1. Creation_Carte sets Trees and Grass on the record
                    // before adding it to the list, so any tile that has a record passes this
                    // test.
                    if (list_gen_terrain.Find(x => x.Name == name_trouve).Trees == 1 &&
                       list_gen_terrain.Find(x => x.Name == name_trouve).Grass == 1)
                    {
                        //Destroy trees
                        if (trees.transform.Find(name_trouve).gameObject)
                        {
                            // The tree parent is the empty object Creation_Carte builds with the
                            // same "T_n" name as the terrain, so destroying it removes every tree
                            // on this tile at once.
                            Destroy(trees.transform.Find(name_trouve).gameObject);
                        }
                        //Destroy terrain
                        if (ter.transform.Find(name_trouve).gameObject)
                        {
                            Destroy(ter.transform.Find(name_trouve).gameObject);
                        }

                        // FindIndex removes the first record with this name. Because each tile is
                        // built only while it has no child under ter, each name has at most one
                        // record.
                        int indexToRemove = list_gen_terrain.FindIndex(x => x.Name == name_trouve);
                        list_gen_terrain.RemoveAt(indexToRemove);

                        // Clearing the name gives the template slot back, so creation_carte can
                        // reuse its TerrainData for the next tile. There are 12 slots, which
                        // matches the 12 Copy_T templates.
                        for (int j = 0; j < 12; j++)
                        {
                            if (copy_terrain[j] == name_trouve)
                            {
                                copy_terrain[j] = "";
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Second pass: build each course tile that holds a sample and has no child under ter yet.
        // Tile names are 1-based, so index i becomes "T_" + (i + 1).
        for (int i = 0; i < parcours.NB_Terrains; i++)
        {
            // Second pass, over the course's tile origins in parcours rather than over existing
            // children. The nine sample tests are the same as in the first pass, in the same
            // order.
            if (position_ht.x >= parcours.T_x[i]
            && position_ht.x <= parcours.T_x[i] + 1000
            && position_ht.z >= parcours.T_z[i]
            && position_ht.z <= parcours.T_z[i] + 1000)
            {
                int existe = 0;
                // The child list is scanned again for each sample, so a tile hit by several
                // samples is built only once. This holds as long as the builder has parented a
                // child named "T_" + (i + 1) under ter by the time it returns; Creation_Carte does
                // that before its first yield.
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
            if (position_ht.x >= parcours.T_x[i]
                && position_ht.x <= parcours.T_x[i] + 1000
                && position_ht.z + 500 >= parcours.T_z[i]
                && position_ht.z + 500 <= parcours.T_z[i] + 1000)
            {
                int existe = 0;
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
            if (position_ht.x >= parcours.T_x[i]
                && position_ht.x <= parcours.T_x[i] + 1000
                && position_ht.z - 500 <= parcours.T_z[i] + 1000
                && position_ht.z - 500 >= parcours.T_z[i])
            {
                int existe = 0;
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
            if (position_ht.z >= parcours.T_z[i]
                && position_ht.z <= parcours.T_z[i] + 1000
                && position_ht.x + 500 >= parcours.T_x[i]
                && position_ht.x + 500 <= parcours.T_x[i] + 1000)
            {
                int existe = 0;
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
            if (position_ht.z >= parcours.T_z[i]
                && position_ht.z <= parcours.T_z[i] + 1000
                && position_ht.x - 500 <= parcours.T_x[i] + 1000
                && position_ht.x - 500 >= parcours.T_x[i])
            {
                int existe = 0;
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
            if (position_ht.x + 500 >= parcours.T_x[i]
                && position_ht.x + 500 <= parcours.T_x[i] + 1000
                && position_ht.z - 500 <= parcours.T_z[i] + 1000
                && position_ht.z - 500 >= parcours.T_z[i])
            {
                int existe = 0;
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
            if (position_ht.x + 500 >= parcours.T_x[i]
                && position_ht.x + 500 <= parcours.T_x[i] + 1000
                && position_ht.z + 500 >= parcours.T_z[i]
                && position_ht.z + 500 <= parcours.T_z[i] + 1000)
            {
                int existe = 0;
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
            if (position_ht.x - 500 <= parcours.T_x[i] + 1000
                && position_ht.x - 500 >= parcours.T_x[i]
                && position_ht.z - 500 <= parcours.T_z[i] + 1000
                && position_ht.z - 500 >= parcours.T_z[i])
            {
                int existe = 0;
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
            if (position_ht.x - 500 <= parcours.T_x[i] + 1000
                && position_ht.x - 500 >= parcours.T_x[i]
                && position_ht.z + 500 >= parcours.T_z[i]
                && position_ht.z + 500 <= parcours.T_z[i] + 1000)
            {
                int existe = 0;
                for (int j = 0; j < ter.transform.childCount; j++)
                {
                    if ("T_" + (i + 1).ToString() == ter.transform.GetChild(j).gameObject.name)
                    {
                        existe = 1;
                    }
                }
                if (existe == 0)
                {
                    creation_carte(i);
                }
            }
        }
    }

    /// <summary>
    /// Runs synchronously up to the first WaitForFixedUpdate, so the terrain object, its tree
    /// parent and the grass all exist before the caller goes on. Tree placement then continues over
    /// later physics steps, and the Gen_Terrain record is added only at the very end.
    /// </summary>
    IEnumerator Creation_Carte(int k)
    {
        Gen_Terrain gt = new Gen_Terrain();

        string annee_champ = Application.dataPath;
        // This fresh TerrainData is used only when all 12 slots already hold a tile name. In that
        // case no slot records this tile.
        TerrainData terrainData = new TerrainData();

        // Claims the first free slot and takes that template's TerrainData. Terrain.terrainData
        // returns the asset reference, not a copy, so everything below rewrites the template
        // itself. That is why one slot can serve only one live tile at a time.
        for (int i = 0; i < 12; i++)
        {
            if (Copy_Terrain[i] == "")
            {
                switch (i)
                {
                    case 0:
                        terrainData = Copy_T1.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 1:
                        terrainData = Copy_T2.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 2:
                        terrainData = Copy_T3.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 3:
                        terrainData = Copy_T4.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 4:
                        terrainData = Copy_T5.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 5:
                        terrainData = Copy_T6.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 6:
                        terrainData = Copy_T7.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 7:
                        terrainData = Copy_T8.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 8:
                        terrainData = Copy_T9.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 9:
                        terrainData = Copy_T10.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 10:
                        terrainData = Copy_T11.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                    case 11:
                        terrainData = Copy_T12.terrainData;
                        Copy_Terrain[i] = "T_" + (k + 1).ToString();
                        break;
                }
                // Stops after the first free slot, so at most one slot is claimed per tile.
                break;
            }
        }

        terrainData.heightmapResolution = HMR;
        // Heights are normalised to 0..1, so a stored value h ends up h * Parcours.yRes world
        // units high. Each tile is 1000 by 1000 to match the loader's tile squares.
        terrainData.size = new Vector3(1000f, Parcours.yRes, 1000f);
        // Gives a 512 x 512 detail map. The grass-clearing pass below hard-codes 512 and 1000, so
        // those numbers must change together with this call and with the size line.
        terrainData.SetDetailResolution(512, 32);

        float[,] heightmapData;
        heightmapData = new float[HMR, HMR];

        int id_position = (k + 1);
        // One raw file per tile, "T_" + (k + 1) + ".raw", under the race's folder. The path is
        // built with backslash separators.
        string IDPath = annee_champ + "\\Parcours\\" + Parcours.ID_Race + "\\T_" + id_position + ".raw";
        // Reads HMR * HMR unsigned 16-bit values, little-endian as BinaryReader reads them. A
        // shorter file throws EndOfStreamException here, which ends the coroutine before any
        // terrain object is created.
        using (System.IO.FileStream fs = System.IO.File.OpenRead(IDPath))
        using (var reader = new System.IO.BinaryReader(fs))
        {
            for (int i = 0; i < HMR; i++)
            {
                for (int j = 0; j < HMR; j++)
                {
                    // Maps 0..65535 onto 0..1; for example, 32768 becomes about 0.5, or half of
                    // yRes. SetHeights takes the array as [z, x], so the file is read row by row
                    // along z.
                    var readdata = reader.ReadUInt16() / 65535f;
                    heightmapData[i, j] = readdata;
                }
            }
        }

        terrainData.SetHeights(0, 0, heightmapData);
        GameObject terrain = Terrain.CreateTerrainGameObject(terrainData);
        terrain.name = "T_" + (k + 1).ToString();
        terrain.transform.position = new Vector3(Parcours.T_x[k], 0, Parcours.T_z[k]);
        terrain.transform.SetParent(Ter.transform);
        terrain.AddComponent<Paint_Terrain_Career_Step5>();

        // An empty parent with the same name as the terrain. The loader destroys it by that name,
        // so each tile's trees must stay under it.
        GameObject Tree_child = new GameObject();
        Tree_child.name = "T_" + (k + 1).ToString();
        Tree_child.transform.SetParent(Trees.transform);

        gt.Name = terrain.name;

        if (terrain)
        {
            float width = 0;
            float height = 0;

            // Four density layers sized from the detail resolution set above, so each is 512 x
            // 512.
            int[,] detail0 = new int[terrain.GetComponent<Terrain>().terrainData.detailWidth, terrain.GetComponent<Terrain>().terrainData.detailHeight];
            int[,] detail1 = new int[terrain.GetComponent<Terrain>().terrainData.detailWidth, terrain.GetComponent<Terrain>().terrainData.detailHeight];
            int[,] detail2 = new int[terrain.GetComponent<Terrain>().terrainData.detailWidth, terrain.GetComponent<Terrain>().terrainData.detailHeight];
            int[,] detail3 = new int[terrain.GetComponent<Terrain>().terrainData.detailWidth, terrain.GetComponent<Terrain>().terrainData.detailHeight];

            // Half-width of the grass band in detail cells: 30 * 512 / 1000 = 15.36 cells, which
            // is 30 world units on each side of a point.
            width = 30 * terrain.GetComponent<Terrain>().terrainData.detailWidth / terrain.GetComponent<Terrain>().terrainData.size.x;
            height = 30 * terrain.GetComponent<Terrain>().terrainData.detailHeight / terrain.GetComponent<Terrain>().terrainData.size.z;

            // Only points strictly inside this tile's square add grass.
            for (int i = 0; i < Generate_Terrain_Career_Step5.Point.Count; ++i)
            {
                if (Generate_Terrain_Career_Step5.Point[i].transform.position.x > terrain.GetComponent<Terrain>().transform.localPosition.x &&
                    Generate_Terrain_Career_Step5.Point[i].transform.position.x < terrain.GetComponent<Terrain>().transform.localPosition.x + 1000 &&
                    Generate_Terrain_Career_Step5.Point[i].transform.position.z > terrain.GetComponent<Terrain>().transform.localPosition.z &&
                    Generate_Terrain_Career_Step5.Point[i].transform.position.z < terrain.GetComponent<Terrain>().transform.localPosition.z + 1000)
                {
                    Vector3 detailPos;

                    float x = Generate_Terrain_Career_Step5.Point[i].transform.position.x - terrain.GetComponent<Terrain>().transform.position.x;
                    float z = Generate_Terrain_Career_Step5.Point[i].transform.position.z - terrain.GetComponent<Terrain>().transform.position.z;

                    // Converts world offset to a detail cell; for example, 500 units into the tile
                    // gives 500 * 512 / 1000 = 256.
                    detailPos.x = (float)(x * terrain.GetComponent<Terrain>().terrainData.detailWidth) / terrain.GetComponent<Terrain>().terrainData.size.x;
                    detailPos.z = (float)(z * terrain.GetComponent<Terrain>().terrainData.detailHeight) / terrain.GetComponent<Terrain>().terrainData.size.z;

                    // With detailPos.x = 256, j runs from 240 up to 271, which is 32 columns. The
                    // z loop works the same way.
                    for (int j = (int)(detailPos.x - width); j < detailPos.x + width; j++)
                    {
                        for (int l = (int)(detailPos.z - height); l < detailPos.z + height; l++)
                        {
                            // The integer Random.Range excludes its upper bound, so each density
                            // is 0 to 11.
                            int max = 12;

                            // Cells outside 1..511 are skipped, so squares near the tile edge are
                            // clipped. Arrays are indexed [z, x], matching SetDetailLayer.
                            if (j > 0 && j < 512 && l > 0 && l < 512)
                            {
                                detail0[l, j] = Random.Range(0, max);
                                detail1[l, j] = Random.Range(0, max);
                                detail2[l, j] = Random.Range(0, max);
                                detail3[l, j] = Random.Range(0, max);
                            }
                        }
                    }
                }
            }

            if (terrain)
            {
                // First write of the painted layers; the writes further down replace them with the
                // cleared result.
                terrain.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 0, detail0);
                terrain.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 1, detail1);
                terrain.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 2, detail2);
                terrain.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 3, detail3);
            }

            width = 0;
            height = 0;
            // 3.84 cells is 3.84 * 1000 / 512 = 7.5 world units, so a cleared square is about 15
            // units across inside each 60-unit grass square.
            width = 3.84f;
            height = 3.84f;

            // This loop goes over every point, not only those on this tile. Points on other tiles
            // give indexes outside 1..511 and are skipped by the bounds test. The result is grass
            // on both sides of the point line with a bare strip along it.
            for (int i = 0; i < Generate_Terrain_Career_Step5.Point.Count; ++i)
            {
                Vector3 detailPos;

                float x = Generate_Terrain_Career_Step5.Point[i].transform.position.x - terrain.GetComponent<Terrain>().transform.position.x;
                float z = Generate_Terrain_Career_Step5.Point[i].transform.position.z - terrain.GetComponent<Terrain>().transform.position.z;

                detailPos.x = (float)(x * 512) / 1000;
                detailPos.z = (float)(z * 512) / 1000;

                for (int j = (int)(detailPos.x - width); j < detailPos.x + width; j++)
                {
                    for (int l = (int)(detailPos.z - height); l < detailPos.z + height; l++)
                    {
                        if (j > 0 && j < 512 && l > 0 && l < 512)
                        {
                            detail0[l, j] = 0;
                            detail1[l, j] = 0;
                            detail2[l, j] = 0;
                            detail3[l, j] = 0;
                        }
                    }
                }
            }

            if (terrain)
            {
                terrain.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 0, detail0);
                terrain.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 1, detail1);
                terrain.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 2, detail2);
                terrain.GetComponent<Terrain>().terrainData.SetDetailLayer(0, 0, 3, detail3);
            }

            // Set only when the terrain object is live, so the loader's Grass test depends on this
            // branch.
            gt.Grass = 1;
        }

        // The size factors used by placed trees: each tree's scale is increased by a factor drawn
        // from this range.
        float minscale = 0.8f;
        float maxscale = 1.2f;
        for (int i = 0; i < Generate_Terrain_Career_Step5.list_CG.Count; i++)
        {
            // Uses inclusive bounds for the CG points, while the tree spots below must lie
            // strictly inside the tile.
            if (Generate_Terrain_Career_Step5.list_CG[i].x >= Parcours.T_x[k] && Generate_Terrain_Career_Step5.list_CG[i].x <= Parcours.T_x[k] + 1000
                && Generate_Terrain_Career_Step5.list_CG[i].z >= Parcours.T_z[k] && Generate_Terrain_Career_Step5.list_CG[i].z <= Parcours.T_z[k] + 1000)
            {
                // Makes five tries per point, each within ±180 units and truncated to whole units.
                // A try that lands off the tile is dropped and not retried.
                for (int j = 0; j < 5; j++)
                {
                    int x = (int)UnityEngine.Random.Range(Generate_Terrain_Career_Step5.list_CG[i].x - 180, Generate_Terrain_Career_Step5.list_CG[i].x + 180);
                    int z = (int)UnityEngine.Random.Range(Generate_Terrain_Career_Step5.list_CG[i].z - 180, Generate_Terrain_Career_Step5.list_CG[i].z + 180);
                    if (x > Parcours.T_x[k] && x < Parcours.T_x[k] + 1000 && z > Parcours.T_z[k] && z < Parcours.T_z[k] + 1000)
                    {
                        float y = 0f;
                        if ((Object)Ter.transform.Find("T_" + (k + 1).ToString()))
                        {
                            // SampleHeight measures from the terrain's own position. That position
                            // has y = 0, so the result is also the world height.
                            y = Ter.transform.Find("T_" + (k + 1).ToString()).gameObject.GetComponent<Terrain>().SampleHeight(new Vector3(x, 0, z));
                        }
                        // A probe sphere at the tree spot. Its collider is a trigger with a
                        // gravity-free Rigidbody, which Unity needs before trigger events fire,
                        // and Check_Collider reports any overlap.
                        GameObject sphere =
            GameObject.CreatePrimitive(PrimitiveType.Sphere);
                        sphere.transform.position = new Vector3(0, 0, 0);
                        sphere.GetComponent<Collider>().isTrigger = true;
                        sphere.AddComponent<Rigidbody>();
                        sphere.GetComponent<Rigidbody>().useGravity = false;
                        sphere.AddComponent<Check_Collider>();
                        sphere.transform.position = new Vector3(x, y, z);

                        // Waits one physics step so the probe can register overlaps before the
                        // check. Every try costs one fixed step, so a tile with 20 CG points can
                        // take up to 100 steps.
                        yield return new WaitForFixedUpdate();

                        if (sphere.GetComponent<Check_Collider>().check_collision != 1)
                        {
                            // The roll is 0..99: 0–39 picks Arbres_1, 40–79 picks Arbres_2 and
                            // 80–99 picks Arbres_3, a 40/40/20 split.
                            int random = Random.Range(0, 100);
                            float Scal = Random.Range(minscale, maxscale);
                            Vector3 Scale = new Vector3(Scal, Scal, Scal);

                            if (random >= 0 && random < 40 && (Object)Tree_child.transform)
                            {
                                GameObject tree = Instantiate(Arbres_1, new Vector3(x, y, z), Quaternion.identity);
                                // The factor is added to the prefab's scale; a prefab at scale 1
                                // ends up between 1.8 and 2.2.
                                tree.transform.localScale += Scale;
                                tree.transform.SetParent(Tree_child.transform);
                            }
                            if (random >= 40 && random < 80 && (Object)Tree_child.transform)
                            {
                                GameObject tree = Instantiate(Arbres_2, new Vector3(x, y, z), Quaternion.identity);
                                tree.transform.localScale += Scale;
                                tree.transform.SetParent(Tree_child.transform);
                            }
                            if (random >= 80 && random <= 100 && (Object)Tree_child.transform)
                            {
                                GameObject tree = Instantiate(Arbres_3, new Vector3(x, y, z), Quaternion.identity);
                                tree.transform.localScale += Scale;
                                tree.transform.SetParent(Tree_child.transform);
                            }
                        }
                        if ((Object)sphere)
                        {
                            // The probe is destroyed whether or not a tree was placed.
                            Destroy(sphere);
                        }
                    }
                }
            }
        }
        // Reached only after every probe has finished, possibly many fixed steps after the terrain
        // first appeared.
        gt.Trees = 1;
        List_Gen_Terrain.Add(gt);

        yield return null;
    }

    /// <summary>
    /// Counts consecutive calls in which the speed is zero or below. After 180 such calls,
    /// arret_creation_route is raised, and any call with positive speed lowers it and resets the
    /// count. Nothing changes once Ligne_F_Passee_Climb_Cyclist is 1.
    /// </summary>
    void Decompte_Timing_Arret_Pedalage_HT()
    {
        if (Ligne_F_Passee_Climb_Cyclist != 1)
        {
            if (Vitesse_Cyclist > 0)
            {
                decompte_Timing_Arret_Pedalage_HT = 0;
                arret_creation_route = 0;
            }
            if (Vitesse_Cyclist <= 0)
            {
                decompte_Timing_Arret_Pedalage_HT++;
            }
            // The counter keeps rising past 180. The flag stays at 1 until a call sees positive
            // speed.
            if (decompte_Timing_Arret_Pedalage_HT >= 180)
            {
                arret_creation_route = 1;
            }
        }
    }
    /// <summary>
    /// Called each race second once the rider and every bot have finished: after Timing_Fin more
    /// seconds, time goes back to normal speed (SetTimeScaleAfterDelay sped it up for the bots).
    /// </summary>
    void Decompte_Timing_Fin()
    {
        if (Timing_Fin > 0)
        {
            Timing_Fin--;
        }
        // With Timing_Fin at 3, the calls bring it to 2, then 1, then 0, and the third call also
        // sets TimeScale to 1. Every later call sets it to 1 again.
        if (Timing_Fin == 0)
        {
            TimeScale = 1;
        }
    }

    /// <summary>
    /// Creates at most 50 waypoints per call, so building a long route is spread over several calls
    /// until fin_creation_waypoints is set.
    /// </summary>
    void Finish_Chargement_Waypoint()
    {
        for (int i = 0; i < 50; i++)
        {
            if (compteur_waypoints < points_Vect3.Length)
            {
                Vector3 size = new Vector3(5, 0, 0);
                GameObject tp = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                // The counter is 1-based: waypoint c sits at points_Vect3[c - 1] and points[c - 1]
                // and is named c. For example, with a length of 120 and the counter starting at 1,
                // the first call makes 1..50, the second 51..100 and the third 101..119, then sets
                // the flag.
                tp.transform.position = points_Vect3[compteur_waypoints - 1];
                // Adding to the primitive's default scale of 1 gives (6, 1, 1), a sphere stretched
                // along x.
                tp.transform.localScale += size;
                tp.tag = "Waypoint";
                // The waypoint is invisible and acts only as a kinematic trigger tagged
                // "Waypoint".
                tp.GetComponent<MeshRenderer>().enabled = false;
                tp.transform.SetParent(Waypoints.transform);
                tp.AddComponent<Rigidbody>();
                tp.GetComponent<Rigidbody>().isKinematic = true;
                tp.GetComponent<Rigidbody>().useGravity = false;
                tp.GetComponent<SphereCollider>().isTrigger = true;
                tp.name = compteur_waypoints.ToString();
                points[compteur_waypoints - 1] = tp.transform;
                compteur_waypoints++;
            }
            // Checked after each creation, so the flag is set in the same call as the last
            // waypoint. A call made after that sets the flag on its first iteration and creates
            // nothing.
            if (compteur_waypoints >= points_Vect3.Length)
            {
                fin_creation_waypoints = 1;
                break;
            }
        }
    }
}
