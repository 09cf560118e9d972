/// <summary>
/// The main menu's loading screen (Menu_Connexion_MT_Career.loadingScreen, shown while a scene
/// loads).
/// </summary>
public static class LoadingScreenManager
{
    public static void ShutDownLoadingScreen()
    {
        if (Menu_Connexion_MT_Career.Instance != null)
        {
            Menu_Connexion_MT_Career.Instance.loadingScreen.SetActive(false);
        }
    }
}
