/*
 * Paints the active terrain's texture layers by height once, at Start. For each alphamap cell it
 * reads the terrain height and marks every layer whose noise-shifted height band holds it. It then
 * normalizes those marks so they share the cell's weight and writes the whole array back with
 * SetAlphamaps. splatHeights is read as ordered from low to high starting height.
 */
using System;
using UnityEngine;

public class Paint_Terrain_Training_MT : MonoBehaviour
{
    [System.Serializable]
    public class SplatHeights
    {
        public int textureIndex;
        public float startingHeight;
        public float overlap;
    }

    public SplatHeights[] splatHeights;

    /// <summary>
    /// Scales the weights to sum to 1, so a cell inside two overlapping bands gets 0.5 of each.
    /// </summary>
    private void normalize(float[] v)
    {
        float total = 0;
        for (int i = 0; i < v.Length; i++)
        {
            total += v[i];
        }
        for (int i = 0; i < v.Length; i++)
        {
            v[i] /= total;
        }

    }

    /// <summary>
    /// Linear remap from sMin..sMax to mMin..mMax: 0.5 in 0..1 maps to 0.75 in 0.5..1.
    /// </summary>
    public float map(float value, float sMin, float sMax, float mMin, float mMax)
    {
        return ((value - sMin) * (mMax - mMin) / (sMax - sMin)) + mMin;
    }

    private void Start()
    {
        TerrainData terrainData = Terrain.activeTerrain.terrainData;

        float[,,] AlphaMapLayers = new float[terrainData.alphamapWidth, terrainData.alphamapHeight, terrainData.alphamapLayers];

        for (int y = 0; y < terrainData.alphamapHeight; y++)
        {
            for (int x = 0; x < terrainData.alphamapWidth; x++)
            {
                float Height = terrainData.GetHeight(y, x);

                float[] Splats = new float[splatHeights.Length];
                for (int i = 0; i < splatHeights.Length; i++)
                {
                    float mapMin = map(Mathf.PerlinNoise(x * 0.03f, y * 0.03f), 0f, 1f, 0.5f, 1f);
                    // The band starts below startingHeight by overlap, both scaled by noise:
                    // startingHeight 100, overlap 10 and mapMin 0.75 give 67.5.
                    float minimum = splatHeights[i].startingHeight * mapMin - splatHeights[i].overlap * mapMin;
                    float maximum = 0;
                    if (i != splatHeights.Length - 1)
                    {
                        maximum = splatHeights[i + 1].startingHeight * mapMin + splatHeights[i + 1].overlap * mapMin;
                    }
                    // The last layer has no upper bound and covers every height from its minimum
                    // up.
                    if (i == splatHeights.Length - 1 && Height >= minimum)
                    {
                        Splats[i] = 1;
                    }
                    else if (Height >= minimum && Height <= maximum)
                    {
                        Splats[i] = 1;
                    }
                }
                normalize(Splats);
                for (int j = 0; j < splatHeights.Length; j++)
                {
                    AlphaMapLayers[x, y, j] = Splats[j];
                }
            }
        }

        terrainData.SetAlphamaps(0, 0, AlphaMapLayers);
    }
}
