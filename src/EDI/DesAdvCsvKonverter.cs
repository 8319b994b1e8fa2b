using System.Text.RegularExpressions;

namespace Implementationen.EDI
{
    public class DesAdvCsvKonverter : IDesAdvCsvKonverter
    {
        public string[] ZerlegeDatensatzInEinzelneFelder(string datensatz)
        {
            // splits records in fields and concider that a field maybe has a comma inside
            // it is assumed that an even number of '"' is delivered (starts and ends with '"' and double '"' inside)
            // example: 122456789,"Levi´s 235"4000 532"10 each all sizes"
            return Regex.Split(datensatz, ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
        }

        public string EntferneAnfuehrungszeichenAnDenElementGrenzen(string element)
        {
            // Removes at most one quote at the start and one at the end. A field without quotes is
            // returned unchanged.
            string ersatz = Regex.Replace(element, "(^[\"])|([\"])$", "");
            return ersatz;
        }

        public string TauscheDoppeltesAnfuehrungszeichenInnerhalbEinesElementesAus(string element)
        {
            // Each "" inside a field becomes ´, so a field "Levi""s" ends up as Levi´s.
            return Regex.Replace(element, "[\"]{2}", "´");
        }

        public string[] VerarbeiteZeile(string zeile)
        {
            return new string[1];
        }
    }
}
