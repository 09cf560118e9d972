/*
 * Defines the XML shapes of three kinds of saved data for XmlSerializer: a career result with one
 * float per rider time, a course with its terrain, track and waypoint arrays, and a loot item.
 * Each type names its own root namespace and keeps a public parameterless constructor, which
 * XmlSerializer needs to create instances when reading. Element names in the attributes are
 * matched exactly against the file, so changing one leaves that property at its default when older
 * files are read.
 */
using System;
using System.Xml; // Ajouter cette ligne
using System.Xml.Serialization; // Ajouter cette ligne

/// <summary>
/// When this type is the root, a document whose root element lacks this namespace fails to
/// deserialize; IsNullable lets a null value be written with xsi:nil.
/// </summary>
[XmlRoot(Namespace = "Serialize_Save_Career_5", IsNullable = true)]
public class Serialize_Save_Career_5
{
    [XmlElement("ID_RACE")]
    public int ID_RACE { get; set; }
    [XmlElement("ID_ETAPE")]
    public int ID_ETAPE { get; set; }
    [XmlElement("NAME")]
    public string NAME { get; set; }
    /// <summary>
    /// An XmlArray paired with an XmlArrayItem of the same name nests the values: {1.5, 2} becomes
    /// &lt;Time_Coureur&gt;&lt;Time_Coureur&gt;1.5&lt;/Time_Coureur&gt;&lt;Time_Coureur&gt;2&lt;/Time_Coureur&gt;&lt;/Time_Coureur&gt;.
    /// </summary>
    [XmlArray("Time_Coureur")]
    [XmlArrayItem("Time_Coureur")]
    public float[] Time_Coureur { get; set; }


    public Serialize_Save_Career_5()
    {

    }
}
/// <summary>
/// Array properties stay null when their element is absent from the file and become empty when the
/// element is present with no items, so readers must handle both.
/// </summary>
[XmlRoot(Namespace = "Serialize_Parcours", IsNullable = true)]
public class Serialize_Parcours
{
    [XmlElement("ID_Race")]
    public int ID_Race { get; set; }
    [XmlElement("Version")]
    public int Version { get; set; }
    [XmlElement("Nom_Etape")]
    public string Nom_Etape { get; set; }
    [XmlElement("Type_Etape")]
    public int Type_Etape { get; set; }
    [XmlElement("D_Plus")]
    public int D_Plus { get; set; }
    [XmlElement("Difficulte")]
    public int Difficulte { get; set; }
    [XmlElement("nb_Points")]
    public int nb_Points { get; set; }
    [XmlElement("Multiplicateur_Points")]
    public int Multiplicateur_Points { get; set; }
    [XmlElement("Circuit")]
    public int Circuit { get; set; }
    [XmlElement("Distance_Totale")]
    public int Distance_Totale { get; set; }
    [XmlElement("Distance_Off")]
    public int Distance_Off { get; set; }
    [XmlElement("Nb_tour")]
    public int Nb_tour { get; set; }
    [XmlElement("nb_Segment")]
    public int nb_Segment { get; set; }
    [XmlElement("nb_Stage")]
    public int nb_Stage { get; set; }
    [XmlElement("NB_Terrains")]
    public int NB_Terrains { get; set; }
    /// <summary>
    /// Nothing here checks that T_x and T_z, or the x, y and z arrays of each waypoint set, have
    /// equal lengths.
    /// </summary>
    [XmlArray("T_x")]
    [XmlArrayItem("T_x")]
    public float[] T_x { get; set; }
    [XmlArray("T_z")]
    [XmlArrayItem("T_z")]
    public float[] T_z { get; set; }
    [XmlArray("Pourcent")]
    [XmlArrayItem("Pourcent")]
    public double[] Pourcent { get; set; }
    [XmlArray("type_segment")]
    [XmlArrayItem("type_segment")]
    public int[] type_segment { get; set; }
    [XmlArray("Fin_Der_Cote")]
    [XmlArrayItem("Fin_Der_Cote")]
    public int[] Fin_Der_Cote { get; set; }
    [XmlArray("altitude")]
    [XmlArrayItem("altitude")]
    public double[] altitude { get; set; }
    /// <summary>
    /// LAT, LON and ALTI are single values, unlike the longitude and lattitude arrays below.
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
    [XmlArray("lattitude")]
    [XmlArrayItem("lattitude")]
    public double[] lattitude { get; set; }
    /// <summary>
    /// Times are kept as text; no date parsing happens at this level.
    /// </summary>
    [XmlArray("time")]
    [XmlArrayItem("time")]
    public string[] time { get; set; }
    [XmlArray("power")]
    [XmlArrayItem("power")]
    public int[] power { get; set; }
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
    [XmlElement("Forest")]
    public int Forest { get; set; }
    [XmlElement("Grass")]
    public int Grass { get; set; }
    [XmlElement("xRes")]
    public int xRes { get; set; }
    [XmlElement("zRes")]
    public int zRes { get; set; }
    [XmlElement("yRes")]
    public int yRes { get; set; }


    /// <summary>
    /// Needed by XmlSerializer; leaves every array null and every number 0 until a file fills them.
    /// </summary>
    public Serialize_Parcours()
    {

    }
}
/// <summary>
/// Same pattern as the other types: one element per property, with floats written in invariant
/// culture as XmlSerializer does.
/// </summary>
[XmlRoot(Namespace = "Serialize_Loot", IsNullable = true)]
public class Serialize_Loot
{
    [XmlElement("ID_Loot")]
    public int ID_Loot { get; set; }
    [XmlElement("ID_Race")]
    public int ID_Race { get; set; }
    [XmlElement("Drop_Rate")]
    public float Drop_Rate { get; set; }
    [XmlElement("Quality")]
    public int Quality { get; set; }
    [XmlElement("Type")]
    public int Type { get; set; }
    [XmlElement("Nom")]
    public string Nom { get; set; }
    [XmlElement("Plaine")]
    public float Plaine { get; set; }
    [XmlElement("Montagne")]
    public float Montagne { get; set; }
    [XmlElement("CLM")]
    public float CLM { get; set; }
    [XmlElement("Durabilite")]
    public float Durabilite { get; set; }

    public Serialize_Loot()
    {

    }
}
