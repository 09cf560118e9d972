// Stand-in for Unity's terrain: TerrainData keeps the heights, detail layers and alphamaps it is given.
// Not Unity: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class TerrainData : Object
    {
        int res = 33;
        float[,] heights = new float[33, 33];
        float[,,] alphamaps;
        readonly Dictionary<int, int[,]> details = new Dictionary<int, int[,]>();
        /// <summary>
        /// Any value from 2 up is taken and the heights reset to zero; Unity rounds to a power of
        /// two plus one within its limits.
        /// </summary>
        public int heightmapResolution { get => res; set { res = Math.Max(2, value); heights = new float[res, res]; } }
        public Vector3 size { get; set; } = new Vector3(1000, 600, 1000);
        // 512 x 512 alphamap cells; the layers are those of the alphamaps given, else the terrain layers the scene gave.
        public TerrainLayer[] terrainLayers { get; set; } = new TerrainLayer[0];
        public int alphamapWidth => alphamaps?.GetLength(0) ?? 512;
        public int alphamapHeight => alphamaps?.GetLength(1) ?? 512;
        public int alphamapLayers => alphamaps?.GetLength(2) ?? terrainLayers.Length;
        public int detailWidth { get; private set; } = 1024;
        public int detailHeight { get; private set; } = 1024;
        public void SetDetailResolution(int detailResolution, int resolutionPerPatch) { detailWidth = detailHeight = detailResolution; details.Clear(); }

        // heights[y, x], 0..1 of size.y, as Unity gives them.
        public void SetHeights(int xBase, int yBase, float[,] h)
        {
            // Samples past the resolution are dropped silently, where Unity throws for
            // out-of-bounds data.
            for (int y = 0; y < h.GetLength(0); y++)
                for (int x = 0; x < h.GetLength(1); x++)
                    if (y + yBase < res && x + xBase < res) heights[y + yBase, x + xBase] = Mathf.Clamp01(h[y, x]);
        }
        public float GetHeight(int x, int y) => heights[Mathf.Clamp(y, 0, res - 1), Mathf.Clamp(x, 0, res - 1)] * size.y;
        // u, v in 0..1 across the terrain: bilinear between the samples.
        public float GetInterpolatedHeight(float u, float v)
        {
            float fx = Mathf.Clamp01(u) * (res - 1), fy = Mathf.Clamp01(v) * (res - 1);
            int x = Math.Min((int)fx, res - 2), y = Math.Min((int)fy, res - 2); float tx = fx - x, ty = fy - y;
            float a = heights[y, x] + (heights[y, x + 1] - heights[y, x]) * tx, b = heights[y + 1, x] + (heights[y + 1, x + 1] - heights[y + 1, x]) * tx;
            return (a + (b - a) * ty) * size.y;
        }

        /// <summary>
        /// x and y are ignored and the map replaces the whole alphamap, setting its size and layer
        /// count; Unity writes it into the existing alphamap at that offset.
        /// </summary>
        public void SetAlphamaps(int x, int y, float[,,] map) => alphamaps = map;
        public void SetDetailLayer(int xBase, int yBase, int layer, int[,] d)
        {
            if (!details.TryGetValue(layer, out var m)) details[layer] = m = new int[detailHeight, detailWidth];
            for (int y = 0; y < d.GetLength(0); y++) for (int x = 0; x < d.GetLength(1); x++)
                if (y + yBase < detailHeight && x + xBase < detailWidth) m[y + yBase, x + xBase] = d[y, x];
        }
    }

    public sealed class TerrainLayer : Object { }

    public enum DetailRenderMode { Grass }

    public sealed class DetailPrototype
    {
        public Color dryColor { get; set; }
        public Color healthyColor { get; set; }
        public float maxHeight { get; set; } = 2;
        public float maxWidth { get; set; } = 2;
        public float minHeight { get; set; } = 1;
        public float minWidth { get; set; } = 1;
        public float noiseSpread { get; set; } = 0.1f;
        public GameObject prototype { get; set; }
        public Texture2D prototypeTexture { get; set; }
        public DetailRenderMode renderMode { get; set; }
        public bool usePrototypeMesh { get; set; }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
        public static Terrain activeTerrain => activeTerrains.FirstOrDefault();
        public static Terrain[] activeTerrains => Loop.Scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Terrain>()).Where(t => t != null && t.enabled).ToArray();

        // Height relative to the terrain's position, as Unity's SampleHeight gives it.
        public float SampleHeight(Vector3 worldPosition)
        {
            var p = transform.position; var s = terrainData.size;
            return terrainData.GetInterpolatedHeight((worldPosition.x - p.x) / s.x, (worldPosition.z - p.z) / s.z);
        }
        // World height at (x, z), NaN off the terrain.
        internal float HeightAt(float x, float z)
        {
            var p = transform.position; var s = terrainData.size; float u = (x - p.x) / s.x, v = (z - p.z) / s.z;
            return u < 0 || u > 1 || v < 0 || v > 1 ? float.NaN : p.y + terrainData.GetInterpolatedHeight(u, v);
        }

        public static GameObject CreateTerrainGameObject(TerrainData assignTerrain)
        {
            var go = new GameObject("Terrain");
            go.AddComponent<Terrain>().terrainData = assignTerrain;
            go.AddComponent<TerrainCollider>();
            return go;
        }
    }
}
