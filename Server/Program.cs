/*
 * Reads Mandant, UserId and Editor from the application settings, prepares the factory initialiser
 * and then dispatches on the first command-line argument to one of four modes: hosting the service
 * classes over HTTP, running one task, calling the e-mail client with an XML parameter file, or
 * importing a DESADV CSV file. Each mode returns the process exit code. It is 0 for success, 1
 * when the called operation reports failure, and 2 for an unknown command, a wrong argument count
 * or an unknown task. Only the task mode uses the ServerParameter built from the settings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using ElvoNex;
using GlobaleDefinitionen;

namespace Server
{
    /// <summary>
    /// Der Start des EDI-Moduls:
    ///   Server.exe dienste        hostet jeden [ServiceBehavior]-Dienst unter
    ///                             http://127.0.0.1:8733/&lt;Klasse&gt;.svc, bis Enter oder Eingabeende
    ///   Server.exe task NAME      führt den Task Tasks.NAME aus
    ///   Server.exe email DATEI    ruft wie der COM-Aufrufer von ElvoNex.InterOp.Email
    ///                             EmailClient.RufeMailsMitAnhaengenAb mit dem XML der Datei auf
    ///                             und gibt das Ergebnis aus
    ///   Server.exe desadvcsv odbc|direkt DATEI MANDANT BENUTZER [SERVER DATENBANK]
    ///                             ruft wie das Hostsystem DesAdvImportiererOdbc.ImportiereUeberOdbc
    ///                             bzw. ImportiereDirekt auf und gibt Rückgabewert, Fehlernummer und
    ///                             Fehlertext aus
    /// Mandant, UserId und Editor kommen aus Server.exe.config.
    /// </summary>
    public static class Program
    {
        private const string _Basisadresse = "http://127.0.0.1:8733/";

        public static int Main(string[] argumente)
        {
            // This call only stores a delegate in Fabriken.Initialisiere; the four factory
            // creators are assigned when that delegate runs, not by this call itself.
            _VerdrahteFabriken();
            // The settings are parsed before the arguments are examined, so a missing or
            // non-numeric Mandant or Editor, or a value outside 0 to 255, throws even for a usage
            // error or the dienste mode.
            var parameter = new ServerParameter
            {
                Mandant = byte.Parse(ConfigurationManager.AppSettings["Mandant"]),
                UserId = ConfigurationManager.AppSettings["UserId"],
                Editor = byte.Parse(ConfigurationManager.AppSettings["Editor"])
            };

            // An empty argument list gives null and ends in the usage message; the comparisons are
            // case-sensitive, so "Task" is not recognised.
            switch (argumente.FirstOrDefault())
            {
                case "dienste":
                    return _HosteDienste();
                // When a guard fails, e.g. "task" without a name or with extra arguments, control
                // falls through to the default branch and returns 2.
                case "task" when argumente.Length == 2:
                    return _FuehreTaskAus(argumente[1], parameter);
                // Five arguments are the minimum: mode word, odbc or direkt, file, mandant and
                // user; server and database at positions 5 and 6 are optional.
                case "desadvcsv" when argumente.Length >= 5:
                    return _ImportiereDesAdvCsv(argumente);
                case "email" when argumente.Length == 2:
                    var ergebnis = new Implementationen.EmailClient().RufeMailsMitAnhaengenAb(System.IO.File.ReadAllText(argumente[1]));
                    Console.WriteLine(ergebnis);
                    // An empty or null result counts as success; any returned text is printed and
                    // yields 1.
                    return string.IsNullOrEmpty(ergebnis) ? 0 : 1;
                default:
                    Console.Error.WriteLine("Aufruf: Server.exe dienste | task NAME | email PARAMETERDATEI | desadvcsv odbc|direkt DATEI MANDANT BENUTZER [SERVER DATENBANK]");
                    return 2;
            }
        }

        /// <summary>
        /// Wie in DesAdvImportiererOdbc.
        /// </summary>
        private static void _VerdrahteFabriken()
        {
            Fabriken.Initialisiere = () =>
            {
                Fabriken.BasisFabrik = () => new BasisFabrik();
                Fabriken.EdiFabrik = () => new Implementationen.EDI.EdiFabrik();
                Fabriken.ArtikelverwaltungFabrik = () => new ElvoNex.Implementationen.Artikelverwaltung.ArtikelverwaltungFabrik();
                Fabriken.EdifactFabrik = () => new ElvoNex.Implementationen.Edifact.EdifactFabrik();
            };
        }

        /// <summary>
        /// Der Teil des Hostsystems: importiert die GS1-CSV-Datei über ODBC oder direkt.
        /// </summary>
        private static int _ImportiereDesAdvCsv(string[] argumente)
        {
            var importierer = new Implementationen.EDI.DesAdvImportiererOdbc();
            // Mandant and user come from the arguments here, not from the config; non-numeric
            // values make int.Parse throw.
            var mandant = int.Parse(argumente[3]);
            var benutzer = int.Parse(argumente[4]);
            // Any value other than exactly "odbc" selects ImportiereDirekt, so the second argument
            // is not checked for "direkt"; ElementAtOrDefault yields null for server and database
            // when they are not given.
            var ergebnis = argumente[1] == "odbc"
                ? importierer.ImportiereUeberOdbc(argumente[2], mandant, benutzer)
                : importierer.ImportiereDirekt(argumente[2], mandant, benutzer, argumente.ElementAtOrDefault(5), argumente.ElementAtOrDefault(6));
            Console.WriteLine(ergebnis + " " + importierer.Fehlernummer + " " + importierer.Fehlertext);
            // Fehlernummer and Fehlertext are read from the importer after the call and printed
            // whatever the result; only a return value of 0 maps to exit code 0.
            return ergebnis == 0 ? 0 : 1;
        }

        private static int _HosteDienste()
        {
            var hosts = new List<ServiceHost>();
            // Scans the assembly that contains DbZugriff for concrete classes that carry
            // ServiceBehaviorAttribute directly (inherit false) and opens one ServiceHost per
            // class.
            foreach (var dienst in typeof(ElvoNex.Datenzugriff.DbZugriff).Assembly.GetTypes()
                         .Where(t => t.IsClass && !t.IsAbstract && t.GetCustomAttributes(typeof(ServiceBehaviorAttribute), false).Any()))
            {
                var host = new ServiceHost(dienst, new Uri(_Basisadresse + dienst.Name + ".svc"));
                // Ein Binding je Dienst: mehrere Verträge unter derselben Adresse brauchen dieselbe Instanz.
                var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
                // Each interface of the class that carries ServiceContractAttribute becomes an
                // endpoint with an empty relative address, that is at the host's base address
                // itself.
                foreach (var vertrag in dienst.GetInterfaces().Where(i => i.GetCustomAttributes(typeof(ServiceContractAttribute), false).Any()))
                    host.AddServiceEndpoint(vertrag, binding, string.Empty);
                // Hosts are opened one after another, and each opened host is kept in the list so
                // it can be closed at the end.
                host.Open();
                hosts.Add(host);
                Console.WriteLine(host.BaseAddresses[0]);
            }

            Console.WriteLine("Dienste laufen; Enter beendet.");
            // Blocks until a line is entered or standard input ends, since ReadLine returns null
            // at end of input; only then are all hosts closed.
            Console.In.ReadLine();
            hosts.ForEach(h => h.Close());
            return 0;
        }

        private static int _FuehreTaskAus(string name, ServerParameter parameter)
        {
            Tasks task;
            // TryParse is case-sensitive here and also accepts numeric strings; IsDefined rejects
            // those that match no member, e.g. "99" parses to (Tasks)99 but is refused with the
            // list of valid names.
            if (!Enum.TryParse(name, false, out task) || !Enum.IsDefined(typeof(Tasks), task))
            {
                Console.Error.WriteLine("Unbekannter Task " + name + ". Tasks: " + string.Join(", ", Enum.GetNames(typeof(Tasks))));
                return 2;
            }

            // A null result means the EDI factory returned no executor for this task value, which
            // exits with 2.
            var ausfuehrer = Fabriken.EdiFabrik().Erzeuge<ITaskAusfuehrer>(task);
            if (ausfuehrer == null)
            {
                Console.Error.WriteLine("Für den Task " + name + " gibt es keinen Ausführer.");
                return 2;
            }

            ausfuehrer.FuehreAus(new Task(), parameter);
            // Success is read from ExportErfolgreich after FuehreAus has run with a newly
            // constructed Task and the configured parameters.
            return ausfuehrer.ExportErfolgreich ? 0 : 1;
        }
    }
}
