/*
 * Maps two integers, ID_RACE and VERSION, to an XML record in namespace Serialize_Data_Climbs.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Serialize_Data_Climbs", Namespace = "Serialize_Data_Climbs", IsNullable = true)]
public class Serialize_Data_Climbs
{
    [XmlElement("ID_RACE")] public int ID_RACE { get; set; }
    [XmlElement("VERSION")] public int VERSION { get; set; }
}
