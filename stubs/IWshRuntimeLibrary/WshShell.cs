// Stand-in for the Windows Script Host's COM library (IWshRuntimeLibrary), which does not exist
// on this system. It holds only the types and members that InstallHelper calls. Save writes the
// shortcut as a freedesktop desktop entry, this system's own form of a shortcut.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        /// <summary>
        /// Starts a shortcut for the given file; nothing is written until Save.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public interface IWshShortcut
    {
        string Description { get; set; }
        string IconLocation { get; set; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string fullName;

        public WshShortcut(string fullName)
        {
            this.fullName = fullName;
        }

        public string Description { get; set; }
        public string IconLocation { get; set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// Writes the shortcut file at the path given to CreateShortcut.
        /// </summary>
        public void Save()
        {
            File.WriteAllText(fullName,
                "[Desktop Entry]\n" +
                "Type=Application\n" +
                "Name=" + Description + "\n" +
                "Exec=\"" + TargetPath + "\"\n" +
                "Path=" + WorkingDirectory + "\n" +
                "Icon=" + IconLocation + "\n");
        }
    }
}
