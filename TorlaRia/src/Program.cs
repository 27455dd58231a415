/*
 * Removes a scanner service's startup shortcut and its start menu folder, each only if present,
 * then waits for a key press so the console output stays readable. An exception from either
 * deletion skips the remaining steps, prints the error and asks the user to remove the items by
 * hand.
 */
using System;
using System.IO;

namespace TorlaRia
{
    public class Program
    {
        private static string BrirotoStartShortCut = "BrirotoScannerServiceStart.lnk";

        private static string BrirotoStopShortCut = "CyleNo.lnk";

        private static void Main(string[] args)
        {
            try
            {
                // Joins the current user's Startup folder with the shortcut name; a missing file
                // is skipped rather than treated as an error.
                string startAppLocation = Environment.GetFolderPath(Environment.SpecialFolder.Startup)+"\\"+BrirotoStartShortCut;
                if (File.Exists(startAppLocation))
                {
                    Console.WriteLine("Deleting file from startup folder...");
                    File.Delete(startAppLocation);
                    Console.WriteLine("Deleted file from startup folder");
                }
                string startServiceLocation = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\BrirotoScannerService";
                if (Directory.Exists(startServiceLocation))
                {
                    Console.WriteLine("Deleting file from start menu...");
                    // The recursive flag deletes the folder with all its contents; without it a
                    // non-empty folder would throw.
                    Directory.Delete(startServiceLocation,true);
                    Console.WriteLine("Deleted file from start menu");
                }
                Console.WriteLine("Deleted file from startup and start menu. you need to delete the current folder manually to completely remove the scanner service.");
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey();
            }
            catch(Exception e)
            {
                Console.WriteLine(e.ToString());
                Console.WriteLine("Exception occur while deleting the file from startup or start menu delete those file manually to remove.");
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey();

            }
        }
    }
}
