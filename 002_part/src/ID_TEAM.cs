/// <summary>
/// Team IDs of the career peloton (Data_Bots.ID_TEAM), one kit each on the podium.
/// </summary>
public enum ID_TEAM
{
    Soudal = 73,
    Team_Movistar = 74,
    INEOS_Grenadiers = 75,
    Team_DSM = 76,
    Movistar = 77,
    Groupama_FDJ = 78,
    Sunweb = 79,
    Bahrein_Merida = 80,
    Guerewieller_Circus_Wanty = 81,
    Deceuninck = 82,
    Ag2r_Cityroen_Team = 83,
    Alpecin_Fenix = 84,
    Emirates = 85,
    Androni_Giocattoli = 86,
    TotalEnergies = 87,
    Bora_Hansgrohe = 88,
    Trek_Segafredo = 89,
    Team_UAE_Emirates = 90
}
