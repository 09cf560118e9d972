/*
 * Holds text fields naming a file, race and activity plus an integer COMMUTE flag, stored as an
 * XML record in namespace Serialize_Data_Connectors.
 */
using System.Xml.Serialization;

[XmlRoot("Serialize_Data_Connectors", Namespace = "Serialize_Data_Connectors", IsNullable = true)]
public class Serialize_Data_Connectors
{
    /// <summary>
    /// A null string here is omitted when written and reads back as null.
    /// </summary>
    [XmlElement("NAME_FICHIER")] public string NAME_FICHIER { get; set; }
    [XmlElement("NAME_RACE")] public string NAME_RACE { get; set; }
    [XmlElement("ACTIVITY_NAME")] public string ACTIVITY_NAME { get; set; }
    [XmlElement("DESCRIPTION")] public string DESCRIPTION { get; set; }
    [XmlElement("DATA_TYPE")] public string DATA_TYPE { get; set; }
    [XmlElement("ACTIVITY_TYPE")] public string ACTIVITY_TYPE { get; set; }
    [XmlElement("COMMUTE")] public int COMMUTE { get; set; }//0: n’est pas un trajet quotidien, 1: trajet quotidien
}
