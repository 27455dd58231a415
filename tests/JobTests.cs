using System.Diagnostics;
using System.Text;
using Xunit;

// The tests share the paths at the root that the Startup and Start-menu folders resolve to.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>
/// Runs the built programs as a user does, `MONO_IOMAP=all mono NAME.exe`, in a fresh copy of the
/// install folder that holds the stand-in service, and checks the files and processes they leave.
/// </summary>
public sealed class JobTests : IDisposable
{
    /// <summary>
    /// These paths sit at the root, so Dispose must remove them or the next test sees stale
    /// entries.
    /// </summary>
    private const string StartupShortcut = "/BrirotoScannerServiceStart.lnk";
    private const string StartMenuFolder = "/BrirotoScannerService";
    /// <summary>
    /// Four levels up from the build output (tests/bin/Debug/&lt;target&gt;/) is the folder that
    /// holds ZenneLia and stubs.
    /// </summary>
    private static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own install folder.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory("BrirotoScannerService").FullName;
    private readonly List<Process> started = new();

    public JobTests()
    {
        // The trailing "/." copies the folder's contents, hidden files included, and not the
        // folder itself.
        Start("cp", "-a", Path.Combine(Root, "BrirotoScannerService") + "/.", folder).WaitForExit();
        Start("sh", Path.Combine(Root, "stubs/BrirotoScannerService/install-service.sh"), folder).WaitForExit();
        // A run in the built install folder rewrites its start script, so the copy takes the shipped one.
        File.Copy(Path.Combine(Root, "ZenneLia/BrirotoScannerServiceStart.bat"), Path.Combine(folder, "BrirotoScannerServiceStart.bat"), true);
    }

    public void Dispose()
    {
        // The service is launched by the start script, not by Start, so it is found by its
        // executable path instead of in started.
        foreach (int pid in ServicePids())
        {
            Process.GetProcessById(pid).Kill();
        }
        started.Where(p => !p.HasExited).ToList().ForEach(p => p.Kill());
        File.Delete(StartupShortcut);
        if (Directory.Exists(StartMenuFolder))
        {
            Directory.Delete(StartMenuFolder, true);
        }
        Directory.Delete(folder, true);
    }

    [Fact]
    public void InstallWritesStartScriptAndShortcutsAndStartsService()
    {
        // Stale entries are planted so the test can show that install replaces the startup
        // shortcut and clears old start-menu files, since only three files may remain.
        File.WriteAllText(StartupShortcut, "older");
        Directory.CreateDirectory(StartMenuFolder);
        File.WriteAllText(Path.Combine(StartMenuFolder, "Older.lnk"), "older");

        Assert.Contains("Service started sucessfully....", Mono("ZenneLia.exe"));

        string script = File.ReadAllText(Path.Combine(folder, "BrirotoScannerServiceStart.bat"));
        Assert.Contains($"cd \"{folder}\"", script);
        Assert.DoesNotContain("@@INSTALLDIR@@", script);
        foreach (var (name, target) in new[] { ("BrirotoScannerServiceStart", "BrirotoScannerServiceStart.bat"),
            ("CyleNo", "CyleNo.bat"), ("UninstallBrirotoScannerService", "BrirotoScannerServiceUninstall.bat") })
        {
            string shortcut = File.ReadAllText(Path.Combine(folder, name + ".lnk"));
            Assert.Contains($"Exec=\"{folder}/{target}\"\n", shortcut);
            Assert.Contains($"Path={folder}\n", shortcut);
            Assert.Equal(shortcut, File.ReadAllText(Path.Combine(StartMenuFolder, name + ".lnk")));
        }
        Assert.Equal(3, Directory.GetFiles(StartMenuFolder).Length);
        Assert.Equal(File.ReadAllText(Path.Combine(folder, "BrirotoScannerServiceStart.lnk")), File.ReadAllText(StartupShortcut));
        // The service starts after the installer prints its output, so the check is polled.
        Assert.True(WaitFor(() => ServicePids().Length == 1));
    }

    [Fact]
    public void InstallWithoutBackupScriptPrintsTheErrorAndGoesOn()
    {
        // Without the template, the start script is not rewritten, but the later steps must still
        // run.
        File.Delete(Path.Combine(folder, "ESSStart_Backup.bat"));

        string output = Mono("ZenneLia.exe");

        Assert.Contains("FileNotFoundException", output);
        Assert.Contains("ESSStart_Backup.bat", output);
        Assert.True(File.Exists(StartupShortcut));
        Assert.Equal(3, Directory.GetFiles(StartMenuFolder).Length);
    }

    [Fact]
    public void StopKillsOnlyTheServiceFromTheInstallFolderAndThenSaysNothing()
    {
        Mono("ZenneLia.exe");
        Assert.True(WaitFor(() => ServicePids().Length == 1));
        // The same service from the system's java: its executable lies outside the install folder.
        Process outside = Start("java", "-jar", Path.Combine(folder, "BrirotoScannerService.jar"));

        // CyleNo never prints "Press any key", so Mono reads to the end of the pipe, and the
        // single line shows that only one process was ended.
        Assert.Equal("BrirotoScannerService stoped..\n", Mono("CyleNo.exe"));
        Assert.True(WaitFor(() => ServicePids().Length == 0));
        // With no matching process and no error, a second run prints nothing.
        Assert.Equal("", Mono("CyleNo.exe"));
        // The system java's path does not contain the install folder's name, so it has to survive.
        Assert.False(outside.HasExited);
    }

    [Fact]
    public void UninstallRemovesShortcutsAndEndsTheSameWithNothingLeft()
    {
        const string closing = "Deleted file from startup and start menu. you need to delete the current folder manually to completely remove the scanner service.\n"
            + "Press any key to continue...\n";
        Mono("ZenneLia.exe");

        Assert.EndsWith(closing, Mono("TorlaRia.exe"));
        Assert.False(File.Exists(StartupShortcut));
        Assert.False(Directory.Exists(StartMenuFolder));
        // A second uninstall with nothing left to remove prints only the closing text, with no
        // error output.
        Assert.Equal(closing, Mono("TorlaRia.exe"));
    }

    private Process Start(string file, params string[] args)
    {
        // Input is redirected and then closed, so no key press can reach the programs from the
        // test's terminal.
        var info = new ProcessStartInfo(file, args) { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        // MONO_IOMAP=all makes Mono accept backslashes and ignore case in paths, which the
        // Windows-style paths in the programs rely on.
        info.Environment["MONO_IOMAP"] = "all";
        Process process = Process.Start(info)!;
        process.StandardInput.Close();
        started.Add(process);
        return process;
    }

    /// <summary>
    /// Reads the program's output up to its closing line, not to the pipe's end: the service that
    /// the install starts keeps the pipe open.
    /// </summary>
    private string Mono(string program)
    {
        Process process = Start("mono", program);
        var output = new StringBuilder();
        for (string? line = process.StandardOutput.ReadLine(); line != null; line = process.StandardOutput.ReadLine())
        {
            output.Append(line).Append('\n');
            if (line.StartsWith("Press any key"))
            {
                break;
            }
        }
        // There is a 30 s limit, so a hung program fails the test instead of blocking it.
        Assert.True(process.WaitForExit(30000));
        return output.ToString();
    }

    /// <summary>
    /// The running java processes whose executable lies in the install folder.
    /// </summary>
    private int[] ServicePids()
    {
        // /proc holds one directory per process id, and names that are not numbers map to 0 and
        // are dropped; the "/" suffix keeps a sibling folder whose name starts the same from
        // matching.
        return Directory.GetDirectories("/proc")
            .Select(dir => int.TryParse(Path.GetFileName(dir), out int pid) ? pid : 0)
            .Where(pid => pid > 0 && ExecutableOf(pid).StartsWith(folder + "/"))
            .ToArray();
    }

    private static string ExecutableOf(int pid)
    {
        try
        {
            // A non-link gives null and so "", and a process that has ended or belongs to another
            // user throws and also gives "".
            return new FileInfo($"/proc/{pid}/exe").LinkTarget ?? "";
        }
        catch (IOException)
        {
            return "";
        }
        catch (UnauthorizedAccessException)
        {
            return "";
        }
    }

    private static bool WaitFor(Func<bool> condition)
    {
        // There are at most 100 tries, 100 ms apart (about 10 s), followed by one last check.
        for (int i = 0; i < 100 && !condition(); i++)
        {
            Thread.Sleep(100);
        }
        return condition();
    }
}
