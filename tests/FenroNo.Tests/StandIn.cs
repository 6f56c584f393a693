/*
 * Test helpers that start a Python stub script as a child process and take the first line it
 * prints as its base URL. They also produce a loopback URL with no listener and pump the WinForms
 * message loop until a condition holds. Each instance owns its process, and Dispose kills it and
 * releases it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace FenroNo.Tests
{
    /// <summary>
    /// Starts a stand-in server from stubs/ on a free loopback port (without touching the program's
    /// user.config) and stops it when disposed.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        private readonly Process process;

        public string Url { get; }

        public StandIn(string script, string arguments = "")
        {
            // The stub is told to pick its own port and skip the config file, and any extra
            // arguments follow. Standard output is redirected so the constructor can read the URL
            // the stub prints.
            process = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(StubsFolder, script) + "\" --port 0 --no-config " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Blocks until the stub prints its first line. A null means stdout closed before any
            // line was printed, which is reported as a failed start.
            Url = process.StandardOutput.ReadLine() ?? throw new InvalidOperationException(script + " did not start");
        }

        public static string StubsFolder
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                // Walks up from the test assembly's folder to the first ancestor that holds a
                // stubs folder, so one must exist somewhere above.
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                    dir = dir.Parent;
                return Path.Combine(dir.FullName, "stubs");
            }
        }

        /// <summary>A loopback address where nothing listens.</summary>
        public static string ClosedUrl
        {
            get
            {
                // Binding to port 0 lets the OS choose a free port. The listener is stopped at
                // once, so the returned URL points at a closed port.
                var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                listener.Start();
                int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return "http://127.0.0.1:" + port;
            }
        }

        /// <summary>Runs the message loop until done() or the timeout; returns done().</summary>
        public static bool Pump(Func<bool> done, int milliseconds = 15000)
        {
            var watch = Stopwatch.StartNew();
            // Checks done before each pass. Each pass handles pending window messages and then
            // sleeps 20 ms, so the timeout is only as precise as one pass.
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Checks once more, so a condition reached during the last pass still counts as
            // success.
            return done();
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited.
            // Swallowing it lets Dispose still release the process handle.
            try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
            process.Dispose();
        }
    }
}
