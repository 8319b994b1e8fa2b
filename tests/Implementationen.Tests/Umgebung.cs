/*
 * Sets up the shared test environment: an FTP server child process over a fresh temp directory,
 * and static helpers for SQL and directories on the test database. xUnit creates one Umgebung for
 * the "Umgebung" collection through UmgebungSammlung, so every test class in that collection
 * shares one FTP server, and their tests do not run in parallel with each other. The constructor
 * only returns once the FTP port accepts connections, and Dispose stops the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>
    /// Die Umgebung der Tests: die MariaDB-Datenbank dbo (von .ci/run gestartet, Schema geladen)
    /// und ein FTP-Server (pyftpdlib) auf 127.0.0.1:2121 über einem eigenen Verzeichnis.
    /// </summary>
    public class Umgebung : IDisposable
    {
        public const int FtpPort = 2121;
        public const string FtpBenutzer = "edi";
        public const string FtpPasswort = "geheim";

        /// <summary>
        /// The client, user and editor that every test passes to the code under test. It is static
        /// and shared, so tests copy it instead of changing it.
        /// </summary>
        public static readonly ServerParameter Parameter = new ServerParameter { Mandant = 1, UserId = "test", Editor = 1 };

        private readonly Process _FtpServer;

        public string FtpVerzeichnis { get; }

        public Umgebung()
        {
            FtpVerzeichnis = NeuesVerzeichnis();
            // Starts the Python FTP server module on the local loopback with write access (-w),
            // serving FtpVerzeichnis as its root under the fixed user and password.
            _FtpServer = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"-m pyftpdlib -i 127.0.0.1 -p {FtpPort} -w -d {FtpVerzeichnis} -u {FtpBenutzer} -P {FtpPasswort}")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            // Reads stderr asynchronously and throws it away, so the child process cannot block on
            // a full error pipe.
            _FtpServer.ErrorDataReceived += (s, e) => { };
            _FtpServer.BeginErrorReadLine();
            // Process.Start returns before the server listens, so tests would otherwise race the
            // startup.
            _WarteAufPort(FtpPort);
        }

        public static string NeuesVerzeichnis()
        {
            // A GUID-named folder under the system temp path, so every call gets a new, empty
            // directory.
            var verzeichnis = Path.Combine(Path.GetTempPath(), "edi-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(verzeichnis);
            return verzeichnis;
        }

        /// <summary>
        /// Führt SQL auf der Testdatenbank aus (Testdaten anlegen und abfragen).
        /// </summary>
        public static object Sql(string sql)
        {
            // Opens a new connection for each call and returns only the first column of the first
            // row. Multi-row results have to be folded with GROUP_CONCAT first.
            using (var dbZugriff = new DbZugriff())
                return dbZugriff.FuehreSkalarAus(sql, null);
        }

        public static void Leere(params string[] tabellen)
        {
            // Deletes all rows from each table, and tables are always addressed in the dbo schema.
            foreach (var tabelle in tabellen)
                Sql("DELETE FROM dbo." + tabelle);
        }

        private static void _WarteAufPort(int port)
        {
            // Up to 100 connection attempts, 100 ms apart, so about ten seconds before the startup
            // counts as failed.
            for (var versuch = 0; versuch < 100; versuch++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("FTP-Server startet nicht auf Port " + port);
        }

        public void Dispose()
        {
            // The server may already have exited, for example after a startup error, and Kill on
            // an exited process would throw.
            if (!_FtpServer.HasExited)
                _FtpServer.Kill();
        }
    }

    [CollectionDefinition("Umgebung")]
    public class UmgebungSammlung : ICollectionFixture<Umgebung>
    {
    }
}
