/*
 * Describes one climb record for XML serialization: scalar descriptors, parallel coordinate arrays
 * and camera placement values, each mapped to an element named like its property.
 * LoadAndSave.Charger_Climbs and Enregistrer_Climbs read and write lists of these records. The
 * System.Xml.Serialization attributes only take effect through XmlSerializer, which needs public
 * get/set properties and a public parameterless constructor, here the implicit one.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;


/// <summary>
/// When an instance is the document root, its element carries the namespace Serialize_Climbs, and
/// IsNullable lets a null root be written as an element marked xsi:nil.
/// </summary>
[XmlRoot(Namespace = "Serialize_Climbs", IsNullable = true)]
public class Serialize_Climbs
    {
    /// <summary>
    /// Element names repeat the property names, so a property can be renamed without touching saved
    /// files as long as the attribute string stays. Changing the string means existing files no
    /// longer fill that property.
    /// </summary>
    [XmlElement("ID_Race")]

    public int ID_Race { get; set; }

    [XmlElement("Nom_Climbs")]

    public string Nom_Climbs { get; set; }

    [XmlElement("version")]

    public int version { get; set; }

    [XmlElement("D_Plus")]

    public int D_Plus { get; set; }

    [XmlElement("Difficulte")]

    public int Difficulte { get; set; }

    [XmlElement("nb_Points")]

    public int nb_Points { get; set; }

    [XmlElement("Multiplicateur_Points")]

    public int Multiplicateur_Points { get; set; }

    [XmlElement("Distance_Off")]

    public int Distance_Off { get; set; }

    [XmlElement("nb_Segment")]

    public int nb_Segment { get; set; }

    /// <summary>
    /// The wrapper and each item share one name, so values are nested as Pourcent elements inside a
    /// Pourcent element. If the wrapper is absent on read, the array stays null.
    /// </summary>
    [XmlArray("Pourcent")]
    [XmlArrayItem("Pourcent")]
    public double[] Pourcent { get; set; }

    [XmlArray("altitude")]
    [XmlArrayItem("altitude")]
    public double[] altitude { get; set; }

     /// <summary>
     /// LAT, LON and ALTI are single scalar values, separate from the per-point longitude and
     /// lattitude arrays.
     /// </summary>
     [XmlElement("LAT")]

    public double LAT { get; set; }

    [XmlElement("LON")]

    public double LON { get; set; }

    [XmlElement("ALTI")]

    public double ALTI { get; set; }

    [XmlElement("Hemisphere")]

    public string Hemisphere { get; set; }

    [XmlElement("UTM_Zone")]

    public int UTM_Zone { get; set; }

    [XmlArray("longitude")]
    [XmlArrayItem("longitude")]
    public double[] longitude { get; set; }

  
    /// <summary>
    /// The element name keeps this spelling, so saved files must use lattitude exactly as written.
    /// </summary>
    [XmlArray("lattitude")]
    [XmlArrayItem("lattitude")]
    public double[] lattitude { get; set; }

    /// <summary>
    /// Each axis of each waypoint set is its own array, and nothing here requires the x, y and z
    /// arrays of a set to have the same length.
    /// </summary>
    [XmlArray("waypoint_x")]
    [XmlArrayItem("waypoint_x")]
    public double[] waypoint_x { get; set; }

    [XmlArray("waypoint_y")]
    [XmlArrayItem("waypoint_y")]
    public double[] waypoint_y { get; set; }

    [XmlArray("waypoint_z")]
    [XmlArrayItem("waypoint_z")]
    public double[] waypoint_z { get; set; }

    [XmlArray("waypoint_STRAVA_x")]
    [XmlArrayItem("waypoint_STRAVA_x")]
    public double[] waypoint_STRAVA_x { get; set; }

    [XmlArray("waypoint_STRAVA_y")]
    [XmlArrayItem("waypoint_STRAVA_y")]
    public double[] waypoint_STRAVA_y { get; set; }

    [XmlArray("waypoint_STRAVA_z")]
    [XmlArrayItem("waypoint_STRAVA_z")]
    public double[] waypoint_STRAVA_z { get; set; }

    [XmlArray("waypoint_CG_x")]
    [XmlArrayItem("waypoint_CG_x")]
    public double[] waypoint_CG_x { get; set; }

    [XmlArray("waypoint_CG_y")]
    [XmlArrayItem("waypoint_CG_y")]
    public double[] waypoint_CG_y { get; set; }

    [XmlArray("waypoint_CG_z")]
    [XmlArrayItem("waypoint_CG_z")]
    public double[] waypoint_CG_z { get; set; }


    [XmlArray("waypoint_WPT_x")]
    [XmlArrayItem("waypoint_WPT_x")]
    public double[] waypoint_WPT_x { get; set; }

    [XmlArray("waypoint_WPT_y")]
    [XmlArrayItem("waypoint_WPT_y")]
    public double[] waypoint_WPT_y { get; set; }

    [XmlArray("waypoint_WPT_z")]
    [XmlArrayItem("waypoint_WPT_z")]
    public double[] waypoint_WPT_z { get; set; }


 [XmlElement("xRes")]
    public int xRes { get; set; }

    [XmlElement("zRes")]
    public int zRes { get; set; }

    [XmlElement("yRes")]
    public int yRes { get; set; }


     //CAMERA BALLON DEVANT
    [XmlElement("tx_ballon_d")]

    public float tx_ballon_d { get; set; }

    /// <summary>
    /// Camera values are float rather than double, so they are written and read back at single
    /// precision.
    /// </summary>
    [XmlElement("ty_ballon_d")]

    public float ty_ballon_d { get; set; }

     [XmlElement("tz_ballon_d")]

    public float tz_ballon_d { get; set; }

    [XmlElement("rx_ballon_d")]

    public float rx_ballon_d { get; set; }

     [XmlElement("ry_ballon_d")]

    public float ry_ballon_d { get; set; }

     [XmlElement("rz_ballon_d")]

    public float rz_ballon_d { get; set; }


    //CAMERA BALLON A L'ARRIERE
     [XmlElement("tx_ballon_a")]

    public float tx_ballon_a { get; set; }

    [XmlElement("ty_ballon_a")]

    public float ty_ballon_a { get; set; }

     [XmlElement("tz_ballon_a")]

    public float tz_ballon_a { get; set; }

    [XmlElement("rx_ballon_a")]

    public float rx_ballon_a { get; set; }

     [XmlElement("ry_ballon_a")]

    public float ry_ballon_a { get; set; }

     [XmlElement("rz_ballon_a")]

    public float rz_ballon_a { get; set; }


    //CAMERA CUBE DEVANT
     [XmlElement("tx_cube_d")]

    public float tx_cube_d { get; set; }

    [XmlElement("ty_cube_d")]

    public float ty_cube_d { get; set; }

     [XmlElement("tz_cube_d")]

    public float tz_cube_d { get; set; }

    [XmlElement("rx_cube_d")]

    public float rx_cube_d { get; set; }

     [XmlElement("ry_cube_d")]

    public float ry_cube_d { get; set; }

     [XmlElement("rz_cube_d")]

    public float rz_cube_d { get; set; }

    //CAMERA CUBE A L'ARRIERE
    [XmlElement("tx_cube_a")]

    public float tx_cube_a { get; set; }

    [XmlElement("ty_cube_a")]

    public float ty_cube_a { get; set; }

     [XmlElement("tz_cube_a")]

    public float tz_cube_a { get; set; }

    [XmlElement("rx_cube_a")]

    public float rx_cube_a { get; set; }

     [XmlElement("ry_cube_a")]

    public float ry_cube_a { get; set; }

     [XmlElement("rz_cube_a")]

    public float rz_cube_a { get; set; }


     //CAMERA CYCLISTES
     [XmlElement("tx_cyclistes_d")]

    public float tx_cyclistes_d { get; set; }

    /// <summary>
    /// This camera group has only a front (_d) set, unlike the ballon and cube groups, which each
    /// have both _d and _a sets.
    /// </summary>
    [XmlElement("ty_cyclistes_d")]

    public float ty_cyclistes_d { get; set; }

     [XmlElement("tz_cyclistes_d")]

    public float tz_cyclistes_d { get; set; }

    [XmlElement("rx_cyclistes_d")]

    public float rx_cyclistes_d { get; set; }

     [XmlElement("ry_cyclistes_d")]

    public float ry_cyclistes_d { get; set; }

     [XmlElement("rz_cyclistes_d")]

    public float rz_cyclistes_d { get; set; }
    }
