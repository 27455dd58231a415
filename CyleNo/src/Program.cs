using System;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace CyleNo
{
    public class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(".");
                string lastpathtomatch = di.Name;

                Process[] javaProcesses = Process.GetProcessesByName("java");
                foreach (Process p in javaProcesses)
                {
                    // Matching is a case-insensitive substring test on the full executable path,
                    // so any java.exe whose path contains the current folder's name matches. A
                    // process whose MainModule can't be read (another user's, another bitness)
                    // is not the service, and the search goes on.
                    string fileName;
                    try
                    {
                        fileName = p.MainModule.FileName;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (fileName.ToUpper().Contains(lastpathtomatch.ToUpper()))
                    {
                        p.Kill();
                        Console.WriteLine("BrirotoScannerService stoped..");
                        // Only the first matching process is ended.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
