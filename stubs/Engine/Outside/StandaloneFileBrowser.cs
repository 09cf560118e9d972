// Stand-in for the StandaloneFileBrowser asset (SFB, the native file dialog): the dialog answers with the
// path(s) the player queued (`file PATH` -> SimulatedDevices.QueueFileAnswer), else nothing is selected.
namespace SFB
{
    // The dialog filters nothing: the answer is the queued path.
    public struct ExtensionFilter
    {
        public ExtensionFilter(string filterName, params string[] filterExtensions) { }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect) =>
            SimulatedDevices.TakeFileAnswers(multiselect);
    }
}
