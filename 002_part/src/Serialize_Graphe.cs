/*
 * Pairs an integer Puissance with a Date kept as unparsed text.
 */
using System.Xml.Serialization;

[XmlRoot("Serialize_Graphe", Namespace = "Serialize_Graphe", IsNullable = true)]
public class Serialize_Graphe
{
    [XmlElement("Puissance")] public int Puissance { get; set; }
    [XmlElement("Date")] public string Date { get; set; }
}
