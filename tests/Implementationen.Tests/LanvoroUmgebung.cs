using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Implementationen.Tests
{
    /// <summary>
    /// Startet den Ersatz des Lanvoro-Portals (stubs/Lanvoro, HTTP auf 127.0.0.1:8735 über seiner
    /// lanvoro.json) für die Tests einer Klasse und beendet ihn danach über das Ende seiner Eingabe.
    /// </summary>
    public class LanvoroUmgebung : IDisposable
    {
        public const int Port = 8735;

        private readonly Process _Portal;

        public LanvoroUmgebung()
        {
            var testVerzeichnis = Path.GetDirectoryName(new Uri(typeof(LanvoroUmgebung).Assembly.CodeBase).LocalPath);
            var programm = Path.GetFullPath(Path.Combine(testVerzeichnis, "..", "..", "..", "..", "..",
                "stubs", "Lanvoro", "bin", "Debug", "net48", "Lanvoro.exe"));
            _Portal = Process.Start(new ProcessStartInfo("mono", "\"" + programm + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            _Portal.OutputDataReceived += (s, e) => { };
            _Portal.ErrorDataReceived += (s, e) => { };
            _Portal.BeginOutputReadLine();
            _Portal.BeginErrorReadLine();

            for (var versuch = 0; versuch < 200 && !_Portal.HasExited; versuch++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("Das Lanvoro-Portal startet nicht auf Port " + Port);
        }

        public void Dispose()
        {
            _Portal.StandardInput.Close();
            if (!_Portal.WaitForExit(5000))
                _Portal.Kill();
        }
    }
}
