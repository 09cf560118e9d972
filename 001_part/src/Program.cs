/*
 * Applies an update from a zip archive. It waits briefly for the running application to close,
 * checks that the archive and the target folder exist and are readable, extracts the archive over
 * the folder, and then launches the given executable. An extraction exception is only logged, so
 * the restart still runs, but the early returns skip it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;
using System.Threading;

class Updater
{
    static void Main(string[] args)
    {
        // Only the first three arguments are used.
        if (args.Length < 3)
        {
            Console.WriteLine("Usage: Updater <path_to_zip> <target_directory> <executable_to_restart>");
            return;
        }

        string zipPath = args[0];
        string targetDirectory = args[1];
        string executableToRestart = args[2];

        Console.WriteLine("Waiting for the application to close...");
        // This is a fixed pause; nothing checks that the other process has exited.
        Thread.Sleep(2000);

        Console.WriteLine("Extracting update...");
        try
        {
            if (!File.Exists(zipPath))
            {
                Console.WriteLine("Error: Zip file does not exist.");
                return;
            }

            if (!Directory.Exists(targetDirectory))
            {
                Console.WriteLine("Error: Target directory does not exist.");
                return;
            }

            try
            {
                // The stream is opened and closed at once just to test read permission.
                using (FileStream fs = File.OpenRead(zipPath))
                {
                    Console.WriteLine("Zip file is accessible.");
                }
            }
            catch (UnauthorizedAccessException)
            {
                Console.WriteLine("Error: No permission to read the zip file.");
                return;
            }

            // Passing true overwrites files already in the target directory.
            ZipFile.ExtractToDirectory(zipPath, targetDirectory, true);
            Console.WriteLine("Update extracted successfully.");

            Thread.Sleep(1000);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error during extraction: {ex.Message}");
        }
        Console.WriteLine("Restarting application...");
        try
        {
            Process.Start(executableToRestart);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error restarting application: {ex.Message}");
        }
    }
}
