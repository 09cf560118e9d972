using System.Xml.Serialization;

/// <summary>
/// One entry in the race catalogue. The namespace "Serialize_Data_Races" must be present in the
/// file.
/// </summary>
[XmlRoot("Serialize_Data_Races", Namespace = "Serialize_Data_Races", IsNullable = true)]
public class Serialize_Data_Races
{
    [XmlElement("ID_RACE")] public int ID_RACE { get; set; }
    /// <summary>
    /// The tag is lowercase "version" while the property is VERSION. XML names are case-sensitive.
    /// </summary>
    [XmlElement("version")] public int VERSION { get; set; }
    /// <summary>
    /// The element name contains a space, and XmlSerializer encodes it when writing and reading.
    /// Keep it exactly as written so existing catalogue files still match.
    /// </summary>
    [XmlElement("En prod")] public int EN_PROD { get; set; }
    /// <summary>
    /// The codes listed below decide which races a subscription level unlocks.
    /// </summary>
    [XmlElement("ABONNEMENT")] public int ABONNEMENT { get; set; }
    /*
    0 toutes les courses de sa saison sont disponibles
    1 Seulement des courses Contemporaine
    2 Seulement des courses Contemporaine et historique
    3 Seulement des course historiques
    4 Pre-saison,
    10 Auto-bigmount, 
    11 Auto-bigmount v2
    101 Programme Intelligent
    501 Creation & Edition => Seulement les courses avec ces abo 501
    */
    [XmlElement("N_TERRAIN")] public int N_TERRAIN { get; set; }//la reference associe a l'eau //0: electrique /1: immeuble /2: montproche /3: plaines boisees /4: prairies_champs /5: proche_montagnes /6: uniform /7: desert /8: savannes /9: landscape01  
    /// <summary>
    /// STAGES holds the race number or numbers as one int.
    /// </summary>
    [XmlElement("STAGES")] public int STAGES { get; set; }//les numeros de course
    [XmlElement("LEVEL")] public int LEVEL { get; set; }
    [XmlElement("POINTS")] public int POINTS { get; set; }
    [XmlElement("WEEK_NUMBER")] public int WEEK_NUMBER { get; set; }
    [XmlElement("HEIGHTMAP_NUMBER")] public int HEIGHTMAP_NUMBER { get; set; }// done for directors->deform
}
