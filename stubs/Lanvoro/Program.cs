// Stand-in for the Lanvoro portal server: answers its REST api (Portal) over lanvoro.json at the
// address of the config (http://127.0.0.1:8735/) until Enter or end of input.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;

namespace Lanvoro
{
    /// <summary>
    /// Startet das Portal. Aufruf: Lanvoro.exe [Datendatei].
    /// </summary>
    public static class Program
    {
        public static int Main(string[] argumente)
        {
            var adresse = ConfigurationManager.AppSettings["Adresse"];
            var datei = argumente.Length > 0
                ? argumente[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Datendatei"]);
            var portal = new Portal(Portaldaten.Lade(datei));

            var listener = new HttpListener();
            listener.Prefixes.Add(adresse);
            listener.Start();
            var annahme = new Thread(() => _NimmAn(listener, portal)) { IsBackground = true };
            annahme.Start();

            Console.WriteLine("Lanvoro bereit unter {0}", adresse);
            Console.In.ReadLine();

            listener.Stop();
            return 0;
        }

        private static void _NimmAn(HttpListener listener, Portal portal)
        {
            while (listener.IsListening)
            {
                HttpListenerContext kontext;
                try
                {
                    kontext = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                portal.Beantworte(kontext);
            }
        }
    }
}
