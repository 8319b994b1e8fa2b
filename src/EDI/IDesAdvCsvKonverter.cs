/*
 * Declares three string operations for CSV records, named for splitting a record into fields,
 * trimming boundary quotes and replacing doubled quotes.
 */
namespace Implementationen.EDI
{
  public interface IDesAdvCsvKonverter
  {
    string[] ZerlegeDatensatzInEinzelneFelder(string datensatz);
    string EntferneAnfuehrungszeichenAnDenElementGrenzen(string element);
    string TauscheDoppeltesAnfuehrungszeichenInnerhalbEinesElementesAus(string element);
  }
}
