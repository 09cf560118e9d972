/*
 * Holds one power zone number together with its lower and upper watt bounds.
 */
using System.IO.Compression;
using UnityEngine;


public class ZoneTime
{
    public int Zone { get; set; }
    public float MinWatts { get; set; }
    public float MaxWatts { get; set; }
}
