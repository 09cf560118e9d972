/*
 * Stores one team: an id, a name, two integer settings and the Coureurs int array, written as a
 * Coureurs_Equipe wrapper with one Coureurs element per entry.
 */
using System.Xml.Serialization;

[XmlRoot("Serialize_Equipes", Namespace = "Serialize_Equipes", IsNullable = true)]
public class Serialize_Equipes
{
    [XmlElement("ID_Equipes")] public int ID_Equipes { get; set; }
    [XmlElement("Nom")] public string Nom { get; set; }
    [XmlElement("Strategie_Peloton")] public int Strategie_Peloton { get; set; }
    [XmlElement("Echappe")] public int Echappe { get; set; }
    [XmlArray("Coureurs_Equipe")]
    [XmlArrayItem("Coureurs")]  public int[] Coureurs { get; set; }
}
