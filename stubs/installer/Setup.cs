// Stand-in for the maker's installer (the fenrono_setup.exe that UpdateForm downloads and starts).
// It installs nothing: it appends the time and the arguments it was started with to
// fenrono_setup.log in the temp folder. update_server.py builds it with mcs.
using System;
using System.IO;

internal static class Setup
{
    private static void Main(string[] args)
    {
        File.AppendAllText(Path.Combine(Path.GetTempPath(), "fenrono_setup.log"),
            DateTime.Now.ToString("s") + " " + string.Join(" ", args) + Environment.NewLine);
    }
}
