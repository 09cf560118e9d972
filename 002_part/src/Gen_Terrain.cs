using UnityEngine;

/// <summary>
/// Terrain summary holding a name plus tree and grass counts.
/// </summary>
public class Gen_Terrain
{
    /// <summary>
    /// The name of the terrain
    /// </summary>
    public string Name;

    /// <summary>
    /// The amount of tree instances inside the terrain
    /// </summary>
    public int Trees;

    /// <summary>
    /// The amount of grass type textures inside the terrain.
    /// </summary>
    public int Grass;
}
