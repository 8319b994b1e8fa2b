using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Implementationen.Tests
{
    /// <summary>
    /// Startet den Ersatz des Webkatalogs (stubs/WebKatalog, WCF auf 127.0.0.1:8734 über seiner
    /// katalog.json) für die Tests einer Klasse und beendet ihn danach über das Ende seiner Eingabe.
    /// </summary>
    public class WebKatalogUmgebung : IDisposable
    {
        public const int Port = 8734;

        private readonly Process _Katalog;

        public WebKatalogUmgebung()
        {
            var testVerzeichnis = Path.GetDirectoryName(new Uri(typeof(WebKatalogUmgebung).Assembly.CodeBase).LocalPath);
            var programm = Path.GetFullPath(Path.Combine(testVerzeichnis, "..", "..", "..", "..", "..",
                "stubs", "WebKatalog", "bin", "Debug", "net48", "WebKatalog.exe"));
            _Katalog = Process.Start(new ProcessStartInfo("mono", "\"" + programm + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            _Katalog.OutputDataReceived += (s, e) => { };
            _Katalog.ErrorDataReceived += (s, e) => { };
            _Katalog.BeginOutputReadLine();
            _Katalog.BeginErrorReadLine();
            _WarteAufPort();
        }

        private void _WarteAufPort()
        {
            for (var versuch = 0; versuch < 200; versuch++)
            {
                if (_Katalog.HasExited)
                    break;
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
            throw new InvalidOperationException("Der Webkatalog startet nicht auf Port " + Port);
        }

        public void Dispose()
        {
            _Katalog.StandardInput.Close();
            if (!_Katalog.WaitForExit(5000))
                _Katalog.Kill();
        }
    }
}
