using System;
using System.Linq;
using IWshRuntimeLibrary;
using System.IO;

namespace ZenneLia
{
    /// <summary>
    /// Every file name below is relative, so each path resolves against the process's current
    /// directory; the helpers expect to run from the install folder that holds the scripts,
    /// shortcuts and icon.
    /// </summary>
    public static class InstallHelper
    {
        private static string BrirotoStartFile = "BrirotoScannerServiceStart.bat";
        private static string BrirotoStopFile = "CyleNo.bat";
        private static string BrirotoStartShortCut = "BrirotoScannerServiceStart.lnk";
        private static string BrirotoStopShortCut = "CyleNo.lnk";
        private static string BrirotoUninstallFile = "BrirotoScannerServiceUninstall.bat";
        private static string BrirotoUninstallShortCut = "UninstallBrirotoScannerService.lnk";
        private static string backup_file = "ESSStart_Backup.bat";


        /// <summary>
        /// Rewrites the start file from the backup file, replacing the dynamic install directory string.
        /// </summary>
        public static void UpdateFileforStartUP()
        {
            // Any failure is printed and swallowed, so the caller carries on as if the rewrite
            // succeeded.
            try
            {   // Getting global path of files.
                string fileStartAbsolutePath = Path.GetFullPath(BrirotoStartFile);
                string directoryAbsolutePath = Path.GetDirectoryName(fileStartAbsolutePath);
                // The backup file keeps the @@INSTALLDIR@@ placeholder, so the start file can be
                // regenerated from it any number of times.
                string fileBackupAbsolutePath = Path.GetFullPath(backup_file);

                // reading the backup file.
                string fileContent = System.IO.File.ReadAllText(fileBackupAbsolutePath);

                //updating the dynamic string @@INSTALLDIR@@ with directory path.
                fileContent = fileContent.Replace("@@INSTALLDIR@@", directoryAbsolutePath);

                //creating the start file with the updated content.
                System.IO.File.WriteAllText(fileStartAbsolutePath, fileContent);

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

        }

        /// <summary>
        /// Copy the shortcut File of BrirotoScannerServiceStart into start up folder.
        /// </summary>
        public static void CopyFileToStartUpFolder()
        {
            // On failure the exception is printed and setup carries on without the startup entry.
            try
            {
             
                //Get absolute path of shortcut file
                string fileStartShortCutAbsolutePath = Path.GetFullPath(BrirotoStartShortCut);


                
                //creating startup folder path.
                // The shortcut keeps its file name, so a later run finds and replaces the same
                // entry.
                string userStartUpShortCutPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\" + BrirotoStartShortCut;

                // An existing copy is removed first, so the fresh shortcut always replaces it.
                if (File.Exists(userStartUpShortCutPath))
                {
                    File.Delete(userStartUpShortCutPath);
                }

                //copying the file
                File.Copy(fileStartShortCutAbsolutePath, userStartUpShortCutPath, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }


        }

        /// <summary>
        /// Copy the shortcut files of BrirotoScannerServiceStart,
        /// CyleNo and UninstallBrirotoScannerService to start menu.
        /// </summary>
        public static void CopyFileToStartMenu()
        {
            // Any failure is printed, and the start-menu folder may then be left partly filled.
            try
            {
                //Get absolute path of shortcut file
                string fileStartShortCutAbsolutePath = Path.GetFullPath(BrirotoStartShortCut);
                string fileStopShortCutAbsolutePath = Path.GetFullPath(BrirotoStopShortCut);
                // These are the shortcuts that CreateShortcutFiles saves, so that method has to run
                // before this one.
                string fileUninstallShortCutAbsolutePath = Path.GetFullPath(BrirotoUninstallShortCut);


                //creaing  diretory with path start.
                string StartMenuPath = Environment.GetFolderPath(System.Environment.SpecialFolder.StartMenu)+
                    "\\BrirotoScannerService";
                // creating file with full path.
                string startShortcutFile = Environment.GetFolderPath(System.Environment.SpecialFolder.StartMenu) + "\\BrirotoScannerService\\" +
                    BrirotoStartShortCut;
                // All three targets sit in the same BrirotoScannerService subfolder of the user's
                // start menu.
                string stopShortcutFile = Environment.GetFolderPath(System.Environment.SpecialFolder.StartMenu) + "\\BrirotoScannerService\\" +
                    BrirotoStopShortCut;
                string uninstallShortcutFile = Environment.GetFolderPath(System.Environment.SpecialFolder.StartMenu) + "\\BrirotoScannerService\\" +
                    BrirotoUninstallShortCut;


                                
                //if start menu folder exists then delete it.
                if ( Directory.Exists(StartMenuPath) )
                                {
                                        // The whole folder is deleted, so shortcuts from an
                                        // earlier install that are no longer produced do not stay
                                        // behind.
                                        Directory.Delete( StartMenuPath , true );
                                    }

                // The folder is recreated empty before the copies, because File.Copy does not
                // create missing directories.
                Directory.CreateDirectory(StartMenuPath);

                //sleeping thread for copying ease.
                System.Threading.Thread.Sleep(1000);
                //copying file.
                File.Copy(fileStartShortCutAbsolutePath, startShortcutFile , true);
                // Each copy overwrites an existing file, so rerunning setup does not fail on
                // shortcuts that are already there.
                File.Copy(fileStopShortCutAbsolutePath, stopShortcutFile , true);
                File.Copy(fileUninstallShortCutAbsolutePath, uninstallShortcutFile , true);

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Creatint shortcut fire programitically with its icon and target files.
        /// </summary>
        public static void CreateShortcutFiles()
        {
            //Bat file for start , stop and uninstall.
            // get aboslute path and directory path.
            string directoryPath = Path.GetDirectoryName(BrirotoStartFile);
            // The shortcut targets are absolute, so the shortcuts still work after being copied to
            // other folders.
            string fileStartPathAbsolutePath = Path.GetFullPath(BrirotoStartFile);

            //crating Briroto service shortcut file
            CreateShortcut("BrirotoScannerServiceStart", directoryPath, fileStartPathAbsolutePath);

            //getting the absolute path for stop file
            string fileStopPathAbsolutePath = Path.GetFullPath(BrirotoStopFile);

            //crating Briroto service shortcut file
            CreateShortcut("CyleNo", directoryPath, fileStopPathAbsolutePath);
            //getting the absolute path for uninstall file
            string fileUninstallPathAbsolutePath = Path.GetFullPath(BrirotoUninstallFile);

            //crating Briroto service shortcut file
            CreateShortcut("UninstallBrirotoScannerService", directoryPath, fileUninstallPathAbsolutePath);


        }

        /// <summary>
        ///  Creating shoertcut file.
        /// </summary>
        /// <param name="shortcutName">Shortcut File Name.</param>
        /// <param name="shortcutPath">Target Directory path.</param>
        /// <param name="targetFileLocation">Target File Path.</param> 
        public static void CreateShortcut(string shortcutName, string shortcutPath, string targetFileLocation)
        {
            //get path for icon
            string iconLocation = Path.GetFullPath("Briroto.ico");

            //creating full file path
            string shortcutLocation = Path.Combine(shortcutPath, shortcutName + ".lnk");

            //Creating shorcut file.
            WshShell shell = new WshShellClass();
            // CreateShortcut opens an existing .lnk at this path or starts a new one, and nothing
            // is written until Save.
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutLocation);

            //getting the absolute directory path.
            string executableDirectory = Path.GetDirectoryName(targetFileLocation);

            //Creating shortcut file with icon and params.
            shortcut.Description = shortcutName;
            // The icon path comes from the current directory and is not checked, so the icon file
            // must sit beside the scripts.
            shortcut.IconLocation = iconLocation;
            shortcut.TargetPath = targetFileLocation;
            // The working directory is the script's own folder, so relative paths inside the batch
            // file resolve there when it is launched from a copied shortcut.
            shortcut.WorkingDirectory = executableDirectory;

            //saving file
            shortcut.Save();

        }

        /// <summary>
        /// This method executes the start batch file.
        /// </summary>
        /// <returns>Whether the start file was launched.</returns>
        public static bool ExecuteCommand()
        {
            // Process.Start returns once the script is launched and does not wait for it to
            // finish.
            try
            {
                //start process.
                // The relative name resolves against the current directory, the same way the other
                // helpers resolve theirs.
                System.Diagnostics.Process.Start(BrirotoStartFile);
                return true;
              
            }
            catch (Exception e)
            {
                // Only the message is printed, and Main then does not report that the service started.
                Console.WriteLine(e.Message);
                return false;
            }
        }

    }
}
