/*
 * Colours the active terrain by height. Seven height bands, each with a start height and an
 * overlap, are scaled per cell by Perlin noise. Every texture whose band contains the cell's
 * height gets weight 1, and the weights are normalized so overlapping bands blend. The coroutine
 * builds the whole splatmap in one frame and applies it with SetAlphamaps.
 */
using UnityEngine;
using System.Collections;





[System.Serializable]
public class SplatHeights
{
    /// <summary>
    /// The terrain layer index to paint, the height where its band starts, and how far the band
    /// reaches past its neighbours.
    /// </summary>
    public int textureIndex = 0;
    public float startingHeight = 0;
    public float overlap = 0;
}


public class Paint_Terrain_Career_Step5 : MonoBehaviour
{
    SplatHeights[] splatHeights = new SplatHeights[7];
  


    /// <summary>
    /// Divides each entry by the sum so the entries add up to 1; with two matches of 1, each
    /// becomes 0.5.
    /// </summary>
    void normalize(float[] v)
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
    public float map(float value,
                float sMin, float sMax, float mMin, float mMax)
    {
        // Linear remap from one range to another; map(0.4, 0, 1, 0.5, 1) gives 0.7.
        return ((value - sMin) * (mMax - mMin) / (sMax - sMin) + mMin);
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Colorisation());
    }

    private IEnumerator Colorisation()
    {



        splatHeights[0] = new SplatHeights();
        splatHeights[0].textureIndex = 0;
        splatHeights[0].startingHeight = 0;
        splatHeights[0].overlap = 1;

        splatHeights[1] = new SplatHeights();
        splatHeights[1].textureIndex = 1;
        splatHeights[1].startingHeight = 2;
        splatHeights[1].overlap = 2;

        splatHeights[2] = new SplatHeights();
        splatHeights[2].textureIndex = 2;
        splatHeights[2].startingHeight = 125;
        splatHeights[2].overlap = 2;

        splatHeights[3] = new SplatHeights();
        splatHeights[3].textureIndex = 3;
        splatHeights[3].startingHeight = 250;
        splatHeights[3].overlap = 75;

        splatHeights[4] = new SplatHeights();
        splatHeights[4].textureIndex = 4;
        splatHeights[4].startingHeight = 750;
        splatHeights[4].overlap = 25;

        splatHeights[5] = new SplatHeights();
        splatHeights[5].textureIndex = 5;
        splatHeights[5].startingHeight = 1000;
        splatHeights[5].overlap = 25;

        splatHeights[6] = new SplatHeights();
        splatHeights[6].textureIndex = 6;
        splatHeights[6].startingHeight = 1500;
        splatHeights[6].overlap = 50;


        TerrainData td = Terrain.activeTerrain.terrainData;

        // The terrain must have at least seven alphamap layers, since seven are written for each
        // cell.
        float[,,] splatmapData = new float[td.alphamapWidth, td.alphamapHeight, td.alphamapLayers];

        for (int y = 0; y < td.alphamapHeight; y++)
        {
            for (int x = 0; x < td.alphamapWidth; x++)
            {
                float terrainHeight = td.GetHeight(y,x);
                  float[] splat = new float[splatHeights.Length];
                for (int i = 0; i < splatHeights.Length; i++)
                {
                    // Noise between 0.5 and 1 scales every band boundary, so the bands shift
                    // smoothly in height across the map.
                    float noise = map(Mathf.PerlinNoise(x * 0.03f, y * 0.03f), 0, 1, 0.5f, 1);
                    // A band runs from (start - overlap) * noise up to (next start + next overlap)
                    // * noise. For layer 2 with noise 1 that is 123 to 325, which overlaps layer 3
                    // from 175 upward.
                    float offset = splatHeights[i].startingHeight * noise - splatHeights[i].overlap * noise;
                    float offset2 = 0;

                    if (i != splatHeights.Length - 1)
                    {
                        offset2 = splatHeights[i + 1].startingHeight * noise + splatHeights[i + 1].overlap * noise;
                    }

                    // The last layer has no upper bound and covers every height from its own lower
                    // edge up.
                    if (i == splatHeights.Length - 1 && terrainHeight >= offset)
                    {
                        splat[i] = 1;
                    }
                    else if(terrainHeight >= offset && terrainHeight <= offset2)
                           {
                        splat[i] = 1;
                    }
                }
                normalize(splat);
                // Assign the value to the map data.
                for (int j = 0; j < splatHeights.Length; j++)
                {
                    splatmapData[x, y, j] = splat[j];
                }
            }
        }

        // Finally assign the new splatmap to the terrainData:
        td.SetAlphamaps(0, 0, splatmapData);

        // All the work is done before this single yield, so none of it is spread over later
        // frames.
        yield return null;
    }
}
