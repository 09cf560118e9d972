// Stand-in for the SimpleZip asset (Assets.SimpleZip.Zip): extraction handed on to System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace Assets.SimpleZip
{
    public static class Zip
    {
        // Extracts every entry of the archive under targetDirectory, keeping the entries' folders.
        public static void DecompressArchive(string archivePath, string targetDirectory, bool overwrite)
        {
            using (var archive = ZipFile.OpenRead(archivePath))
                foreach (var entry in archive.Entries)
                {
                    string path = Path.Combine(targetDirectory, entry.FullName);
                    if (entry.Name.Length == 0) { Directory.CreateDirectory(path); continue; }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, overwrite);
                }
        }
    }
}
