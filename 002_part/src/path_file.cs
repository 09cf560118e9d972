/// <summary>
/// The route files of one career stage, kept per stage in Menu_Connexion_MT_Career.Table_File_Stage.
/// Its fields were read only by a copy of Charger_Informations_Parcours_Career that is left out.
/// </summary>
public class path_file
{
}
