/*
 * Defines the XML shape of one account record for XmlSerializer: each public property becomes a
 * child element of the root, scalars as single elements and the int arrays as wrapper elements
 * holding one item element per entry. Element names come from the attributes, not from the
 * property names, and for six properties near the top they differ, so the attribute text is what
 * must stay stable for existing files to load. The class has no logic of its own. After
 * deserializing, a missing number is 0 and a missing string or array is null.
 */
using System.Xml.Serialization;

/// <summary>
/// The root element is Serialize_Compte in XML namespace Serialize_Compte, and the child elements
/// inherit that namespace, so XmlSerializer.Deserialize throws on a document whose root lacks it.
/// IsNullable lets a null instance be written as an empty root marked xsi:nil.
/// </summary>
[XmlRoot("Serialize_Compte", Namespace = "Serialize_Compte", IsNullable = true)]
public class Serialize_Compte
{
    /// <summary>
    /// ID_Pseudo is an int, so a missing element loads as 0 rather than null.
    /// </summary>
    [XmlElement("ID_Pseudo")]  public int ID_Pseudo { get; set; }
    /// <summary>
    /// Abonnement is stored under element Pseudo and Pseudo under element Abonnement. Swapping
    /// either attribute name would load each value into the other property without any error.
    /// </summary>
    [XmlElement("Pseudo")]  public string Abonnement { get; set; }//le Pseudo est maintenant l'abonnement
    [XmlElement("Abonnement")]  public string Pseudo { get; set; }//l'Abonnement est maintenant le Pseudo
    /// <summary>
    /// These four form a rotated mapping: FTP is read from element Poids_Cycliste, CP from FTP,
    /// WPRIME from CP and Poids_Cycliste from WPRIME. For example, FTP = 250 is written as
    /// &lt;Poids_Cycliste&gt;250&lt;/Poids_Cycliste&gt;. Element text is parsed as the property's
    /// type, so the Poids_Cycliste and FTP elements must hold integers, while a fraction such as
    /// 72.5 is accepted only in the CP and WPRIME elements.
    /// </summary>
    [XmlElement("Poids_Cycliste")]  public int FTP { get; set; }
    [XmlElement("FTP")]  public int CP { get; set; }
    [XmlElement("CP")] public float WPRIME { get; set; }
    [XmlElement("WPRIME")] public double Poids_Cycliste { get; set; }
    /// <summary>
    /// From here on, each scalar element has the same name as its property.
    /// </summary>
    [XmlElement("Poids_Velo")] public double Poids_Velo { get; set; }
    [XmlElement("Quality")] public int Quality { get; set; }//0: normal, 1: 1080p, 2: 2K(defaut), 3: 4K
    [XmlElement("Niveau")] public int Niveau { get; set; }
    [XmlElement("Sexe")] public int Sexe { get; set; }
    /// <summary>
    /// The career strings are free text to the serializer. A null value writes no element and reads
    /// back as null, while an empty string writes an empty element and reads back as empty.
    /// </summary>
    [XmlElement("Time_Career")] public string Time_Career { get; set; }
    [XmlElement("Class_G_Career")] public string Class_G_Career { get; set; }
    [XmlElement("Class_M_Career")] public string Class_M_Career { get; set; }
    [XmlElement("Class_S_Career")] public string Class_S_Career { get; set; }
    [XmlElement("Num_GT_Career")] public int Num_GT_Career { get; set; }
    [XmlElement("Num_Stage_Career")] public int Num_Stage_Career { get; set; }
    [XmlElement("Points")] public int Points { get; set; }
    [XmlElement("Points_Training")] public int Points_Training { get; set; }
    [XmlElement("Semaine")] public int Semaine { get; set; }
    [XmlElement("Level")] public int Level { get; set; }
    [XmlElement("Compteur_Course")] public int Compteur_Course { get; set; }
    [XmlElement("Puiss_Att")] public int Puiss_Att { get; set; }
    [XmlElement("Puiss_Spr")] public int Puiss_Spr { get; set; }
    [XmlElement("Acc_Bot")] public float Acc_Bot { get; set; }
    [XmlElement("Dec_Bot")] public float Dec_Bot { get; set; }
    [XmlElement("Tps_attente_depart")] public int Tps_attente_depart { get; set; }
    [XmlElement("Niveau_Form_Bot")] public int Niveau_Form_Bot { get; set; }
    [XmlElement("Niveau_Crevaison")] public int Niveau_Crevaison { get; set; }
    [XmlElement("Niveau_Chute")] public int Niveau_Chute { get; set; }
    /// <summary>
    /// Each array is written as a wrapper element holding one item element per entry. For example,
    /// Palmares_1place = {3, 0} becomes &lt;Palmares_HT_1place&gt; containing two
    /// &lt;Palmares_1place&gt; elements, 3 and 0. Nothing here requires the four Palmares arrays to
    /// have equal lengths, so code that indexes them together must check the lengths itself.
    /// </summary>
    [XmlArray("Palmares_HT_1place")]
    [XmlArrayItem("Palmares_1place")]  public int[] Palmares_1place { get; set; }
    [XmlArray("Palmares_HT_2place")]
    [XmlArrayItem("Palmares_2place")]  public int[] Palmares_2place { get; set; }
    [XmlArray("Palmares_HT_3place")]
    [XmlArrayItem("Palmares_3place")]  public int[] Palmares_3place { get; set; }
    [XmlArray("Palmares_HT_nb")]
    [XmlArrayItem("Palmares_nb")]  public int[] Palmares_nb { get; set; }
    /// <summary>
    /// The CP values are plain integers with separate _Max, _Moy, _Test and _Day slots per
    /// duration. The class keeps no ordering or link between these slots, so each one loads
    /// independently of the others.
    /// </summary>
    [XmlElement("CP1S_Max")] public int CP1S_Max { get; set; }
    [XmlElement("CP1S_Day")] public int CP1S_Day { get; set; }
    [XmlElement("CP5S_Max")] public int CP5S_Max { get; set; }
    [XmlElement("CP5S_Day")] public int CP5S_Day { get; set; }
    [XmlElement("CP15S_Max")] public int CP15S_Max { get; set; }
    [XmlElement("CP15S_Day")] public int CP15S_Day { get; set; }
    [XmlElement("CP30S_Max")] public int CP30S_Max { get; set; }
    [XmlElement("CP30S_Day")] public int CP30S_Day { get; set; }
    [XmlElement("CP1_Max")] public int CP1_Max { get; set; }
    [XmlElement("CP1_Day")] public int CP1_Day { get; set; }
    [XmlElement("CP2_Max")] public int CP2_Max { get; set; }
    [XmlElement("CP2_Moy")] public int CP2_Moy { get; set; }
    [XmlElement("CP2_Day")] public int CP2_Day { get; set; }
    [XmlElement("CP5_Max")] public int CP5_Max { get; set; }
    [XmlElement("CP5_Moy")] public int CP5_Moy { get; set; }
    [XmlElement("CP5_Test")] public int CP5_Test { get; set; }
    [XmlElement("CP5_Day")] public int CP5_Day { get; set; }
    [XmlElement("CP10_Max")] public int CP10_Max { get; set; }
    [XmlElement("CP10_Moy")] public int CP10_Moy { get; set; }
    [XmlElement("CP10_Day")] public int CP10_Day { get; set; }
    [XmlElement("CP20_Max")] public int CP20_Max { get; set; }
    [XmlElement("CP20_Moy")] public int CP20_Moy { get; set; }
    [XmlElement("CP20_Day")] public int CP20_Day { get; set; }
    [XmlElement("CP30_Max")] public int CP30_Max { get; set; }
    [XmlElement("CP30_Day")] public int CP30_Day { get; set; }
    [XmlElement("CP60_Max")] public int CP60_Max { get; set; }
    [XmlElement("CP60_Day")] public int CP60_Day { get; set; }
    /// <summary>
    /// The KG values are floats. XmlSerializer writes and parses them in invariant format, so the
    /// decimal separator is always '.' whatever the machine's culture, and a comma-formatted value
    /// in a file fails to load.
    /// </summary>
    [XmlElement("KG1S_Max")] public float KG1S_Max { get; set; }
    [XmlElement("KG1S_Day")] public float KG1S_Day { get; set; }
    [XmlElement("KG2S_Max")] public float KG2S_Max { get; set; }
    [XmlElement("KG2S_Day")] public float KG2S_Day { get; set; }
    [XmlElement("KG3S_Max")] public float KG3S_Max { get; set; }
    [XmlElement("KG3S_Day")] public float KG3S_Day { get; set; }
    [XmlElement("KG4S_Max")] public float KG4S_Max { get; set; }
    [XmlElement("KG4S_Day")] public float KG4S_Day { get; set; }
    [XmlElement("KG5S_Max")] public float KG5S_Max { get; set; }
    [XmlElement("KG5S_Day")] public float KG5S_Day { get; set; }
    [XmlElement("KG10S_Max")] public float KG10S_Max { get; set; }
    [XmlElement("KG10S_Day")] public float KG10S_Day { get; set; }
    [XmlElement("KG15S_Max")] public float KG15S_Max { get; set; }
    [XmlElement("KG15S_Day")] public float KG15S_Day { get; set; }
    [XmlElement("KG20S_Max")] public float KG20S_Max { get; set; }
    [XmlElement("KG20S_Day")] public float KG20S_Day { get; set; }
    [XmlElement("KG30S_Max")] public float KG30S_Max { get; set; }
    [XmlElement("KG30S_Day")] public float KG30S_Day { get; set; }
    [XmlElement("KG40S_Max")] public float KG40S_Max { get; set; }
    [XmlElement("KG40S_Day")] public float KG40S_Day { get; set; }
    [XmlElement("KG50S_Max")] public float KG50S_Max { get; set; }
    [XmlElement("KG50S_Day")] public float KG50S_Day { get; set; }
    [XmlElement("KG1_Max")] public float KG1_Max { get; set; }
    [XmlElement("KG1_Day")] public float KG1_Day { get; set; }
    [XmlElement("KG110_Max")] public float KG110_Max { get; set; }
    [XmlElement("KG110_Day")] public float KG110_Day { get; set; }
    [XmlElement("KG120_Max")] public float KG120_Max { get; set; }
    [XmlElement("KG120_Day")] public float KG120_Day { get; set; }
    [XmlElement("KG130_Max")] public float KG130_Max { get; set; }
    [XmlElement("KG130_Day")] public float KG130_Day { get; set; }
    [XmlElement("KG2_Max")] public float KG2_Max { get; set; }
    [XmlElement("KG2_Moy")] public float KG2_Moy { get; set; }
    [XmlElement("KG2_Day")] public float KG2_Day { get; set; }
    [XmlElement("KG230_Max")] public float KG230_Max { get; set; }
    [XmlElement("KG230_Moy")] public float KG230_Moy { get; set; }
    [XmlElement("KG230_Test")] public float KG230_Test { get; set; }
    [XmlElement("KG230_Day")] public float KG230_Day { get; set; }
    [XmlElement("KG3_Max")] public float KG3_Max { get; set; }
    [XmlElement("KG3_Moy")] public float KG3_Moy { get; set; }
    [XmlElement("KG3_Test")] public float KG3_Test { get; set; }
    [XmlElement("KG3_Day")] public float KG3_Day { get; set; }
    [XmlElement("KG4_Max")] public float KG4_Max { get; set; }
    [XmlElement("KG4_Moy")] public float KG4_Moy { get; set; }
    [XmlElement("KG4_Test")] public float KG4_Test { get; set; }
    [XmlElement("KG4_Day")] public float KG4_Day { get; set; }
    [XmlElement("KG5_Max")] public float KG5_Max { get; set; }
    [XmlElement("KG5_Moy")] public float KG5_Moy { get; set; }
    [XmlElement("KG5_Test")] public float KG5_Test { get; set; }
    [XmlElement("KG5_Day")] public float KG5_Day { get; set; }
    [XmlElement("KG6_Max")] public float KG6_Max { get; set; }
    [XmlElement("KG6_Moy")] public float KG6_Moy { get; set; }
    [XmlElement("KG6_Test")] public float KG6_Test { get; set; }
    [XmlElement("KG6_Day")] public float KG6_Day { get; set; }
    [XmlElement("KG7_Max")] public float KG7_Max { get; set; }
    [XmlElement("KG7_Moy")] public float KG7_Moy { get; set; }
    [XmlElement("KG7_Test")] public float KG7_Test { get; set; }
    [XmlElement("KG7_Day")] public float KG7_Day { get; set; }
    [XmlElement("KG8_Max")] public float KG8_Max { get; set; }
    [XmlElement("KG8_Moy")] public float KG8_Moy { get; set; }
    [XmlElement("KG8_Test")] public float KG8_Test { get; set; }
    [XmlElement("KG8_Day")] public float KG8_Day { get; set; }
    [XmlElement("KG9_Max")] public float KG9_Max { get; set; }
    [XmlElement("KG9_Moy")] public float KG9_Moy { get; set; }
    [XmlElement("KG9_Test")] public float KG9_Test { get; set; }
    [XmlElement("KG9_Day")] public float KG9_Day { get; set; }
    [XmlElement("KG10_Max")] public float KG10_Max { get; set; }
    [XmlElement("KG10_Moy")] public float KG10_Moy { get; set; }
    [XmlElement("KG10_Day")] public float KG10_Day { get; set; }
    [XmlElement("KG20_Max")] public float KG20_Max { get; set; }
    [XmlElement("KG20_Moy")] public float KG20_Moy { get; set; }
    [XmlElement("KG20_Day")] public float KG20_Day { get; set; }
    [XmlElement("KG30_Max")] public float KG30_Max { get; set; }
    [XmlElement("KG30_Day")] public float KG30_Day { get; set; }
    [XmlElement("KG60_Max")] public float KG60_Max { get; set; }
    [XmlElement("KG60_Day")] public float KG60_Day { get; set; }
    /// <summary>
    /// These Tab_ arrays are stored apart from the single CP*_Day fields above, and no length or
    /// link between them is enforced here. An empty array writes an empty wrapper and reads back as
    /// a zero-length array. A null array writes nothing and stays null.
    /// </summary>
    [XmlArray("Tab_CP1S_Day")]
    [XmlArrayItem("TCP1S_Day")]  public int[] TCP1S_Day { get; set; }
    [XmlArray("Tab_CP5S_Day")]
    [XmlArrayItem("TCP5S_Day")]  public int[] TCP5S_Day { get; set; }
    [XmlArray("Tab_CP15S_Day")]
    [XmlArrayItem("TCP15S_Day")]  public int[] TCP15S_Day { get; set; }
    [XmlArray("Tab_CP30S_Day")]
    [XmlArrayItem("TCP30S_Day")]  public int[] TCP30S_Day { get; set; }
    [XmlArray("Tab_CP1_Day")]
    [XmlArrayItem("TCP1_Day")]  public int[] TCP1_Day { get; set; }
    [XmlArray("Tab_CP2_Day")]
    [XmlArrayItem("TCP2_Day")]  public int[] TCP2_Day { get; set; }
    [XmlArray("Tab_CP5_Day")]
    [XmlArrayItem("TCP5_Day")]  public int[] TCP5_Day { get; set; }
    [XmlArray("Tab_CP10_Day")]
    [XmlArrayItem("TCP10_Day")]  public int[] TCP10_Day { get; set; }
    [XmlArray("Tab_CP20_Day")]
    [XmlArrayItem("TCP20_Day")]  public int[] TCP20_Day { get; set; }
    [XmlArray("Tab_CP30_Day")]
    [XmlArrayItem("TCP30_Day")]  public int[] TCP30_Day { get; set; }
    [XmlArray("Tab_CP60_Day")]
    [XmlArrayItem("TCP60_Day")]  public int[] TCP60_Day { get; set; }
}
