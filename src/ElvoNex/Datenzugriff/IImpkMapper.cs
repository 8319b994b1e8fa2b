using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Mapper der Importköpfe (impk); AktuelleFehlermeldungen hält das Ergebnis des letzten
    /// Speicherns.
    /// </summary>
    public interface IImpkMapper : IDatenMapper<Impk>
    {
        FehlerObjekt AktuelleFehlermeldungen { get; }
    }
}
