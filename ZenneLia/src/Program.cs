using System;
using IWshRuntimeLibrary;


namespace ZenneLia
{
    class Program
    {
        

        /// <summary>
        /// The order matters: the shortcuts must exist before they are copied, and the service
        /// starts only after setup.
        /// </summary>
        public static void Main(string[] args)
        {
            // All preinstallations

            Console.WriteLine("Please don't close this windows....");

            Console.WriteLine("updating folder path in  files....");
            Console.WriteLine("....");
            InstallHelper.UpdateFileforStartUP();
            
            // This creates the .lnk files in the working folder that the two copy steps read from.
            InstallHelper.CreateShortcutFiles();

            Console.WriteLine("Copying file to startup folder");
            Console.WriteLine("....");

            // Copying start shortcut to start up folder.
            InstallHelper.CopyFileToStartUpFolder();

            Console.WriteLine("Copying file to start menu");
            Console.WriteLine("....");

            // copying all shortcut files to start menu.
            InstallHelper.CopyFileToStartMenu();

            Console.WriteLine("Installation complete....");
            Console.WriteLine("Starting service....");

            //All done starting briroto sevice
            if (InstallHelper.ExecuteCommand())
            {
                Console.WriteLine("Service started sucessfully....");
            }
            Console.WriteLine("Thanks for installing Briroto Scanner Service ....");
            Console.WriteLine("Press any key to continue...");
            // The wait keeps the console window open so the output can be read.
            Console.ReadKey();


        }






    }
}
