/*
 * Describes one rider's XML record as a flat set of integer and floating-point fields plus a
 * Pseudo string. XmlSerializer writes and reads it with element names equal to the property names,
 * except for Course_Terminee. Missing elements load as 0 or null.
 */
using System.Xml.Serialization;

/// <summary>
/// The root and its children live in namespace Serialize_Coureurs, so a file written from another
/// serialized type in this set cannot be read into this one.
/// </summary>
[XmlRoot("Serialize_Coureurs", Namespace = "Serialize_Coureurs", IsNullable = true)]
public class Serialize_Coureurs
{
    [XmlElement("ID_Coureur")] public int ID_Coureur { get; set; }
    [XmlElement("Pseudo")] public string Pseudo { get; set; }
    [XmlElement("Equipe")] public int Equipe { get; set; }
    [XmlElement("PMA")] public int PMA { get; set; }
    [XmlElement("PMA_Save")] public int PMA_Save { get; set; }
    [XmlElement("Z")] public int Z { get; set; }
    [XmlElement("Role")] public int Role { get; set; }
    [XmlElement("Victoire")] public int Victoire { get; set; }
    [XmlElement("Position_Peloton")] public int Position_Peloton { get; set; }//AI
    [XmlElement("Doit_Chasser")] public int Doit_Chasser { get; set; }//AI
    [XmlElement("Doit_Prendre_Relais_Peloton")] public int Doit_Prendre_Relais_Peloton { get; set; }//AI
    [XmlElement("Profil")] public int Profil { get; set; }
    [XmlElement("CLM")] public int CLM { get; set; }
    [XmlElement("Plaine")] public int Plaine { get; set; }
    [XmlElement("Montagne")] public int Montagne { get; set; }
    [XmlElement("Vallons")] public int Vallons { get; set; }
    [XmlElement("Prologue")] public int Prologue { get; set; }
    [XmlElement("Acc")] public int Acc { get; set; }
    [XmlElement("Descente")] public int Descente { get; set; }
    [XmlElement("Pave")] public int Pave { get; set; }
    [XmlElement("Sprint")] public int Sprint { get; set; }
    [XmlElement("Endurance")] public int Endurance { get; set; }
    [XmlElement("Resistance")] public int Resistance { get; set; }
    [XmlElement("Recuperation")] public int Recuperation { get; set; }
    [XmlElement("Forme_Generale")] public int Forme_Generale { get; set; }
    /// <summary>
    /// Forme_Jour, Niveau_Lactique, Vitesse and the three distance fields are doubles, parsed in
    /// invariant format with '.' as the decimal separator.
    /// </summary>
    [XmlElement("Forme_Jour")] public double Forme_Jour { get; set; }
    [XmlElement("Niveau_Lactique")] public double Niveau_Lactique { get; set; }
    [XmlElement("Vitesse")] public double Vitesse { get; set; }
    [XmlElement("Attaque")] public int Attaque { get; set; }
    [XmlElement("Attaque_reussie")] public int Attaque_reussie { get; set; }
    [XmlElement("Segment_Actuel")] public int Segment_Actuel { get; set; }
    [XmlElement("Ancien_Segment")] public int Ancien_Segment { get; set; }
    [XmlElement("Longueur_Segment")] public double Longueur_Segment { get; set; }
    [XmlElement("Distance_Restante")] public double Distance_Restante { get; set; }
    [XmlElement("Distance_Parcourue")] public double Distance_Parcourue { get; set; }
    [XmlElement("Temps_Etape")] public int Temps_Etape { get; set; }
    /// <summary>
    /// The element is Course_terminee with a lower-case t. XML names are case-sensitive, so an
    /// element spelled Course_Terminee is ignored as unknown and the property stays 0.
    /// </summary>
    [XmlElement("Course_terminee")] public int Course_Terminee { get; set; }
    [XmlElement("Sprint_Final")] public int Sprint_Final { get; set; }//AI
}
