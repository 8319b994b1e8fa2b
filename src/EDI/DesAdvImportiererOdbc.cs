/*
 * Exposes the DesAdv import through two entry points that take plain integers and strings and
 * report the outcome as an integer code plus public error fields. Both build server parameters,
 * set the process-wide database access mode and hand over to a shared routine. That routine wires
 * the factory delegates, resets all report fields, runs a fresh importer and catches any
 * exception. On failure the exception is appended to an error file in the current directory, its
 * message becomes Fehlertext, and a lookup on exception type and message text derives
 * Fehlernummer. The importer's file and delivery-note fields are copied into the public fields
 * after both success and failure, provided the importer was created.
 */
using System;
using System.IO;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Artikelverwaltung;
using ElvoNex.Implementationen.Edifact;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class DesAdvImportiererOdbc
    {
        /// <summary>
        /// These four public fields mirror the importer's properties of the same names after a run
        /// and stay empty if no importer was created.
        /// </summary>
        public string AktuelleDesAdvDatei;
        public string AktuelleLieferscheinNummer;
        public string AktuellesLieferDatum;
        public string AktuellerLieferant;
        /// <summary>
        /// Yields the importer for each run; each call of the default delegate builds a new one,
        /// and code inside the assembly can replace it.
        /// </summary>
        internal Func<DesAdvImportierer> Importierer = () => new DesAdvImportierer();

        // Die Propertys Fehlernummer und Fehlertext sind auf keinen Fall obsolet. Sie geben im COM-Server der GetCodesOdbc die Fehlermeldungen aus.
        public int Fehlernummer { get; set; }
        /// <summary>
        /// Holds the Message of the caught exception; Fehlernummer is derived by comparing this
        /// text with resource texts.
        /// </summary>
        public string Fehlertext { get; set; }

        /// <summary>
        /// Importiert die EDI Datei die im angegebenen Speicherort abgelegt wurde.
        /// </summary>
        /// <param name="dateiname">Der vollständige Dateipfad der EDI Datei die Importiert werden soll.</param>
        /// <param name="mandant">Der Mandant wird an die verwendeten Funktionen übergeben.</param>
        /// <param name="benutzer">Der Benutzer wird an die verwendeten Funktionen übergeben.</param>
        /// <returns>Gibt einen Wert länger zurück. Mit 0 wird der Erfolg einer Aktion zurückgegeben, ein Wert ungleich 0 enthält einen Fehler.</returns>
        public int ImportiereUeberOdbc(string dateiname, int mandant, int benutzer)
        {
            // The casts to byte keep only the low eight bits in an unchecked context, so a mandant
            // of 300, for example, becomes 44.
            var parameter = new ServerParameter { Mandant = (byte)mandant, Editor = (byte)benutzer };
            // This is a global setting, so it applies to every later database access in the
            // process, not only to this import.
            Anwendungsdaten.DbVerbindung = DatenbankVerbindung.Odbc;

            return _ImportiereDesAdv(dateiname, parameter);
        }

        /// <summary>
        /// dient nur der Kommunikation mit dem Hostsystem
        /// </summary>
        public int ImportiereDirekt(string dateiname, int mandant, int benutzer, string servername, string dbname)
        {
            // Apart from mandant and user, the direct entry fixes the remaining parameters to
            // constant values and takes server and database names from the caller.
            var parameter = new ServerParameter
            {
                Mandant = (byte)mandant,
                Editor = (byte)benutzer,
                DbServer = servername,
                DbName = dbname,
                IposNl = true,
                Haendlerid = "ImportDesAdv",
                Sprache = "NL",
                UserId = "ImportDesAdv"
            };

            // The direct entry switches the same global setting to DataSet access on the server and
            // database passed; calls through both entries in one process alternate the mode.
            Anwendungsdaten.DbVerbindung = DatenbankVerbindung.DataSet;
            Anwendungsdaten.DbServer = parameter.DbServer;
            Anwendungsdaten.DbName = parameter.DbName;

            return _ImportiereDesAdv(dateiname, parameter);
        }

        private int _ImportiereDesAdv(string dateiname, ServerParameter parameter)
        {
            // Solange das nicht per App.Config passiert, müssen die Fabriken hier gesetzt werden.
            #region Fabrikenverdrahtung für AppDomain.dll

            Fabriken.Initialisiere = () =>
                {
                    // The delegate is only assigned here, not invoked, and it is replaced on every
                    // run; calling it sets each of the four factory delegates to build a new
                    // instance.
                    Fabriken.BasisFabrik = () => new BasisFabrik();
                    Fabriken.EdiFabrik = () => new EdiFabrik();
                    Fabriken.ArtikelverwaltungFabrik = () => new ArtikelverwaltungFabrik();
                    Fabriken.EdifactFabrik = () => new EdifactFabrik();
                };

            #endregion Fabrikenverdrahtung für AppDomain.dll

            // Clears the code, text and delivery-note fields so that nothing from a previous run
            // is reported for this one.
            _SetzeAlleFelderFuerEineFehlermeldungInFoxProZurueck();
            // Stays null if creating the importer throws, which is how the catch block tells
            // whether there are delivery-note data to copy.
            DesAdvImportierer displayDesAdvImportierer = null;
            int fehlercode = 0;

            try
            {
                // Creating and running the importer both sit inside the try, so a failure in
                // either is reported through the same path.
                displayDesAdvImportierer = Importierer();
                displayDesAdvImportierer.Importiere(parameter, dateiname);
            }
            catch (Exception exception)
            {
                try
                {
                    // Writing the error file comes first; IO and access errors while writing are
                    // swallowed so that the error code and text below are still set.
                    _SchreibeDieExceptionInEineFehlerdatei(exception);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                // Every caught exception returns -1, whether or not the lookup below finds a
                // Fehlernummer; an unknown exception leaves Fehlernummer at 0.
                fehlercode = -1;
                _LiesDenFehlertextAus(exception);
                // Must follow the text step, because the number is chosen by comparing Fehlertext.
                _LegeDieFehlernummerFest(exception);

                // The importer's fields show the file and the delivery note being processed when
                // the exception occurred.
                if (displayDesAdvImportierer != null)
                    _LiesDieAktuellenDesAdvDatenAus(displayDesAdvImportierer);
            }

            // On success the fields hold the file name and the data of the last advice processed;
            // if no advice was processed, the three delivery-note fields stay empty.
            if (fehlercode == 0 && displayDesAdvImportierer != null)
            {
                _LiesDieAktuellenDesAdvDatenAus(displayDesAdvImportierer);
            }

            return fehlercode;
        }

        private void _SchreibeDieExceptionInEineFehlerdatei(Exception exception)
        {
            // The error file lies in the process's current working directory, which is not
            // necessarily the assembly's folder, and each error is appended to it.
            var pfad = Directory.GetCurrentDirectory() + @"\Implementationen.EDI.err";
            // A null InnerException adds nothing to the concatenation, so the message is then
            // followed by an empty line; the second WriteLine adds the full exception text with
            // its stack trace.
            var text = exception.Message + "\n" + exception.InnerException;
            var writer = new StreamWriter(pfad, true);
            writer.WriteLine(text);
            writer.WriteLine(exception);
            writer.Close();
        }

        /// <summary>
        /// Appends a single line of text to the same error file that the exception writer uses.
        /// </summary>
        private void _SchreibeInFehlerdatei(string text)
        {
            var pfad = Directory.GetCurrentDirectory() + @"\Implementationen.EDI.err";
            var writer = new StreamWriter(pfad, true);
            writer.WriteLine(text);
            writer.Close();
        }

        private void _SetzeAlleFelderFuerEineFehlermeldungInFoxProZurueck()
        {
            Fehlernummer = 0;
            Fehlertext = string.Empty;
            AktuelleDesAdvDatei = string.Empty;
            AktuelleLieferscheinNummer = string.Empty;
            AktuellesLieferDatum = string.Empty;
            AktuellerLieferant = string.Empty;

        }

        private void _LiesDieAktuellenDesAdvDatenAus(DesAdvImportierer desAdvImportierer)
        {
            AktuelleDesAdvDatei = desAdvImportierer.AktuelleDesAdvDatei;
            AktuelleLieferscheinNummer = desAdvImportierer.AktuelleLieferscheinNummer;
            AktuellesLieferDatum = desAdvImportierer.AktuellesLieferDatum;
            AktuellerLieferant = desAdvImportierer.AktuellerLieferant;
        }

        private void _LiesDenFehlertextAus(Exception exception)
        {
            Fehlertext = exception.Message;
        }

        private void _LegeDieFehlernummerFest(Exception exception)
        {
            // The order matters: ArgumentNullException and ArgumentOutOfRangeException derive from
            // ArgumentException, so the first check excludes them and they reach their own
            // branches. Only the first matching branch runs.
            if (_IstEsEineArgumentException(exception))
            {
                _LegeDieFehlernummerFuerEineArgumentExceptionFest();
                return;
            }

            if (_IstEsEineFileNotFoundException(exception))
            {
                _LegeDieFehlernummerFuerEineFileNotFoundExceptionFest();
                return;
            }

            if (_IstEsEineArgumentNullException(exception))
            {
                _LegeDieFehlernummerFuerEineArgumentNullExceptionFest();
                return;
            }

            if (_IstEsEineNullReferenceException(exception))
            {
                _LegeDieFehlernummerFuerEineNullReferenceExceptionFest();
                return;
            }

            if (_IstEsEineArgumentOutOfRangeException(exception))
            {
                _LegeDieFehlernummerFuerEineArgumentOutOfRangeExceptionFest();
            }
        }

        private void _LegeDieFehlernummerFuerEineArgumentExceptionFest()
        {
            // Numbers 10 to 38 are assigned by exact comparison of the message with the resource
            // texts; a message that matches none of them leaves Fehlernummer at 0.
            if (Fehlertext == StaticsResourcen.Resourcen["DerDateinameWurdeNichtAngegeben"])
            {
                Fehlernummer = 10;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieAnzahlArtikelImCntIstFalsch"])
            {
                Fehlernummer = 11;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieGesamtmengeImCntIstFalsch"])
            {
                Fehlernummer = 12;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerMessageTypImHdrIstFalsch"])
            {
                Fehlernummer = 13;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieMessagenumberImHeaderIstNichtVorhanden"])
            {
                Fehlernummer = 14;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerSupplieridentifierImHeaderIstNichtVorhanden"])
            {
                Fehlernummer = 15;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerSupplieridentifierImHeaderHatNichtDieErforderlicheLaengeVon13Zeichen"])
            {
                Fehlernummer = 16;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerSuppliertypeImHeaderIstNichtWieErwartetEAN"])
            {
                Fehlernummer = 17;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerBuyeridentifierImHeaderIstNichtVorhanden"])
            {
                Fehlernummer = 18;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerBuyeridentifierImHeaderHatNichtDieErforderlicheLaengeVon13Zeichen"])
            {
                Fehlernummer = 19;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerBuyertypeImHeaderIstNichtWieErwartetEAN"])
            {
                Fehlernummer = 20;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerReceiverImEnvelopIstNichtVorhanden"])
            {
                Fehlernummer = 21;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerReceiverImEnvelopHatNichtDieErforderlicheLaengeVon13Zeichen"])
            {
                Fehlernummer = 22;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DiePaketnummerImPackageIstNichtVorhanden"])
            {
                Fehlernummer = 23;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieAnzahlDerPaketeImPackageKannNichtAlsIntegerInterpretiertWerden"])
            {
                Fehlernummer = 24;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerArtikeltypImLineIstNichtWieErwartetEAN"])
            {
                Fehlernummer = 25;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerArtikelidentifierImLineIstNichtVorhanden"])
            {
                Fehlernummer = 26;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DerArtikelidentifierImLineHatNichtDieErforderlicheLaengeVon13Zeichen"])
            {
                Fehlernummer = 27;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieMengeImLineKannNichtAlsIntegerInterpretiertWerden"])
            {
                Fehlernummer = 28;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieMengeImLineIstNichtVorhanden"])
            {
                Fehlernummer = 29;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieArtikelanzahlImControlIstNichtVorhanden"])
            {
                Fehlernummer = 30;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieArtikelanzahlImControlKannNichtAlsIntegerInterpretiertWerden"])
            {
                Fehlernummer = 31;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieGesamtmengeImControlIstNichtVorhanden"])
            {
                Fehlernummer = 32;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieGesamtmengeImControlKannNichtAlsIntegerInterpretiertWerden"])
            {
                Fehlernummer = 33;
                return;
            }

            // For an empty ILN, the ILN resolver raises an ArgumentException with this text, so
            // such an error becomes 34.
            if (Fehlertext == StaticsResourcen.Resourcen["DieIlnIstLeer"])
            {
                Fehlernummer = 34;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieListeEnthaeltKeineElementeListeDesAdvKopf"])
            {
                Fehlernummer = 35;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["DieListeEnthaeltKeineElementeListeDesAdvPosition"])
            {
                Fehlernummer = 36;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["EsExistierenDesAdvKopfdatenOhneEntsprechendePositionen"])
            {
                Fehlernummer = 37;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["EsExistierenDesAdvPositionenOhneEntsprechendeKopfdaten"])
            {
                Fehlernummer = 38;
            }
        }

        private void _LegeDieFehlernummerFuerEineFileNotFoundExceptionFest()
        {
            // Only this exact resource text yields 50; a FileNotFoundException with any other
            // message keeps 0.
            if (Fehlertext == StaticsResourcen.Resourcen["DieDateiIstNichtVorhanden"])
            {
                Fehlernummer = 50;
            }
        }

        private void _LegeDieFehlernummerFuerEineArgumentNullExceptionFest()
        {
            // The message of an ArgumentNullException contains the parameter name, which these
            // substring checks rely on. The longer names come first because desAdv is contained in
            // desAdvAkt and desAdvDb; checked the other way round, both would yield 62.
            if (Fehlertext.Contains("desAdvAkt"))
            {
                Fehlernummer = 60;
                return;
            }

            if (Fehlertext.Contains("desAdvDb"))
            {
                Fehlernummer = 61;
                return;
            }

            if (Fehlertext.Contains("desAdv"))
            {
                Fehlernummer = 62;
                return;
            }

            // The ILN resolver throws with parameter name iln for a null ILN, which yields 63.
            if (Fehlertext.Contains("iln"))
            {
                Fehlernummer = 63;
                return;
            }

            // Reached only when the message contains none of the earlier names.
            if (Fehlertext.Contains("listeDesAdvKopf"))
            {
                Fehlernummer = 64;
                return;
            }

            if (Fehlertext.Contains("listeDesAdvPosition"))
            {
                Fehlernummer = 65;
            }
        }

        private void _LegeDieFehlernummerFuerEineNullReferenceExceptionFest()
        {
            // Numbers 70 to 75 come from exact matches on resource texts; the last two are the
            // texts the ILN resolver uses when a DesAdv lacks its head or its position list.
            if (Fehlertext == StaticsResourcen.Resourcen["desAdvAktAuftragsKopfIstNull"])
            {
                Fehlernummer = 70;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["desAdvAktPositionslisteIstNull"])
            {
                Fehlernummer = 71;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["desAdvDbAuftragsKopfIstNull"])
            {
                Fehlernummer = 72;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["desAdvDbPositionslisteIstNull"])
            {
                Fehlernummer = 73;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["desAdvAuftragsKopfIstNull"])
            {
                Fehlernummer = 74;
                return;
            }

            if (Fehlertext == StaticsResourcen.Resourcen["desAdvPositionslisteIstNull"])
            {
                Fehlernummer = 75;
            }
        }

        private void _LegeDieFehlernummerFuerEineArgumentOutOfRangeExceptionFest()
        {
            // The ILN resolver throws with parameter name ilnTyp for an unknown ILN type, which
            // yields 80.
            if (Fehlertext.Contains("ilnTyp"))
            {
                Fehlernummer = 80;
            }
        }

        private bool _IstEsEineArgumentException(Exception exception)
        {
            return exception is ArgumentException && !(exception is ArgumentNullException) && !(exception is ArgumentOutOfRangeException);

        }

        private bool _IstEsEineFileNotFoundException(Exception exception)
        {
            // FileNotFoundException is not an ArgumentException, so the argument check before it
            // never takes it.
            return exception is FileNotFoundException;
        }

        private bool _IstEsEineArgumentNullException(Exception exception)
        {
            return exception is ArgumentNullException;
        }

        private bool _IstEsEineNullReferenceException(Exception exception)
        {
            return exception is NullReferenceException;
        }

        private bool _IstEsEineArgumentOutOfRangeException(Exception exception)
        {
            return exception is ArgumentOutOfRangeException;
        }
    }
}
