/*
 * Base for fixtures that start a helper program built under stubs/<name> with mono. The
 * constructor blocks until the given local port accepts connections, or throws when the program
 * exits or 20 seconds pass. Dispose stops the program by closing its standard input and kills it
 * if it has not exited after five seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Implementationen.Tests
{
    /// <summary>
    /// Startet einen Ersatz aus stubs/ (stubs/NAME/bin/Debug/net48/NAME.exe) für die Tests einer
    /// Klasse, wartet auf seinen Port und beendet ihn danach über das Ende seiner Eingabe.
    /// </summary>
    public abstract class ErsatzUmgebung : IDisposable
    {
        private readonly Process _Ersatz;

        protected ErsatzUmgebung(string name, int port)
        {
            // The assembly CodeBase is a URI, so it is turned into a local path. Five levels above
            // the test output directory is where stubs is expected.
            var testVerzeichnis = Path.GetDirectoryName(new Uri(typeof(ErsatzUmgebung).Assembly.CodeBase).LocalPath);
            var programm = Path.GetFullPath(Path.Combine(testVerzeichnis, "..", "..", "..", "..", "..",
                "stubs", name, "bin", "Debug", "net48", name + ".exe"));
            _Ersatz = Process.Start(new ProcessStartInfo("mono", "\"" + programm + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Output and error are read asynchronously and discarded, so that full pipe buffers
            // cannot block the child.
            _Ersatz.OutputDataReceived += (s, e) => { };
            _Ersatz.ErrorDataReceived += (s, e) => { };
            _Ersatz.BeginOutputReadLine();
            _Ersatz.BeginErrorReadLine();

            // Up to 200 attempts 100 ms apart, about 20 seconds in total. The loop stops early if
            // the process has already exited.
            for (var versuch = 0; versuch < 200 && !_Ersatz.HasExited; versuch++)
            {
                try
                {
                    // A successful connect proves the port is listening. The client is closed at
                    // once.
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException(name + " startet nicht auf Port " + port);
        }

        public void Dispose()
        {
            // Closing standard input is the stop signal the helper programs react to.
            _Ersatz.StandardInput.Close();
            if (!_Ersatz.WaitForExit(5000))
                _Ersatz.Kill();
        }
    }
}
