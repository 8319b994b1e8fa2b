using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest und speichert die Importköpfe (impk) und merkt sich die Fehler des letzten
    /// Speicherns.
    /// </summary>
    public class ImpkMapper : DatenMapper<Impk>, IImpkMapper
    {
        public FehlerObjekt AktuelleFehlermeldungen { get; private set; }

        public override FehlerObjekt Speichere(ServerParameter parameter, Impk element)
        {
            AktuelleFehlermeldungen = base.Speichere(parameter, element);
            return AktuelleFehlermeldungen;
        }
    }
}
