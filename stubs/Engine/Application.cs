// Stand-in for Unity's Application: the data folder is given by the player (or a test).
namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();
    }
}
