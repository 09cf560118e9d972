// Stand-in for the StandaloneFileBrowser asset (SFB, the native file dialog): the dialog answers with the
// path(s) the player queued (`file PATH` -> SimulatedDevices.QueueFileAnswer), else nothing is selected.
namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect) =>
            SimulatedDevices.TakeFileAnswers(multiselect);
    }
}
