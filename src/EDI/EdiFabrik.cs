/*
 * Factory that maps a requested interface type to a new instance. Several creators are kept in
 * internal static Func fields, so assembly code can swap what is built. Reset restores only
 * _DateiHochlader. ErzeugeStatisch covers six types. Erzeuge<T>() covers services and uploaders,
 * some through those fields and some with a direct new. Erzeuge<T>(object) picks a task executor
 * from a Tasks value. An unmatched type or value gives null.
 */
using System;
using ElvoNex.Datenzugriff.Edi;
using ElvoNex.FTP;
using ElvoNex.GlobaleDefinitionen.Basis.Backend.Interfaces;
using ElvoNex.GlobaleDefinitionen.Edi;
using ElvoNex.Implementationen.Edifact.Export;
using ElvoNex.Implementationen.Edifact.Import;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class EdiFabrik : IFabrik
  {
    /// <summary>
    /// Only the _DateiHochlader creator is restored here; any other replaced creator stays
    /// replaced.
    /// </summary>
    public static void Reset()
    {
      _DateiHochlader = () => new DateiHochlader();
    }

    #region IFabrik Member

    /// <summary>
    /// Each call of a creator builds a new instance. Assigning a different lambda changes what the
    /// factory methods return, for every caller.
    /// </summary>
    internal static Func<IDateiHochlader> _DateiHochlader = () => new DateiHochlader();
    internal static Func<IDateiHochlader> _SabuDateiHochlader = () => new SabuDateiHochlader();
    internal static Func<IDateiHochlader> _SchaufensterDateiHochlader = () => new Implementationen.EDI.Ftp.SchaufensterDateiHochlader();
    internal static Func<ILeinService> _LeinImplementation = () => new LeinImplementation();
    internal static Func<IAuswahlArtikelService> _AuswahlArtikelImplementation = () => new AuswahlArtikelImplementation();
    internal static Func<IEdiZuordnungAusAenderungAktualisierer> _EdiZuordnungAusAenderungAktualisierer = () => new EdiZuordnungAusAenderungAktualisierer();
    internal static Func<IWebBildProxy> _WebBildProxy = () => new Implementationen.EDI.ManuelleArtikel.WebBildProxy();
    internal static Func<IWebManuelleArtikelProxy> _WebManuelleArtikelService = () => new WebManuelleArtikelProxy();
    internal static Func<IAuftragsErmittler> _AuftragsErmittler = () => new Implementationen.EDI.Edifact.AuftragsErmittler();
    internal static Func<IDesAdvAuftragsErmittler> _DesAdvAuftragsErmittler = () => new Implementationen.EDI.Edifact.DesAdvAuftragsErmittler();
    /// <summary>
    /// Each call builds a new FtpClient with its own upload configuration and file operations
    /// object.
    /// </summary>
    internal static Func<IFtpClient> _FtpClient = () => new FtpClient( new EdiFtpUploadServerKonfiguration(), new DateiBasisOperationen() );
    internal static Func<IInvoicFtpClient> _InvoicFtpClient = () => new InvoicFtpClient( new InvoicFtpUploadServerKonfiguration(), new DateiBasisOperationen() );
    internal static Func<ITdSalesReportExportierer> _TdSalesReportExportierer = () => new TdSalesReportExportierer();
    internal static Func<IStandardGroessengangErmittler> _StandardGroessengangErmittler = () => new Implementationen.StandardGroessengangErmittler();
    internal static Func<IStandardWarengruppeErmittler> _StandardWarengruppeErmittler = () => new Implementationen.StandardWarengruppeErmittler();
    internal static Func<IBridgeGroessengangErmittler> _BridgeGroessengangErmittler = () => new Implementationen.BridgeGroessengangErmittler();
    internal static Func<IAttrStkzAktualisiererMapper> _AttrStkzAktualisiererMapper = () => new AttrStkzAktualisiererMapper();

    /// <summary>
    /// Types are compared for exact equality, so asking for a concrete class or a derived interface
    /// returns null. The "as T" cast also yields null if a replaced creator returns an object that
    /// is not a T.
    /// </summary>
    public static T ErzeugeStatisch<T>() where T : class
    {
      if ( typeof( T ) == typeof( IDateiHochlader ) )
        return _DateiHochlader() as T;
      if ( typeof( T ) == typeof( Implementationen.EDI.Ftp.ISchaufensterDateiHochlader ) )
        return _SchaufensterDateiHochlader() as T;
      if ( typeof( T ) == typeof( ISabuDateiHochlader ) )
        return _SabuDateiHochlader() as T;
      if ( typeof( T ) == typeof( IFtpClient ) )
        return _FtpClient() as T;
      if ( typeof( T ) == typeof( IInvoicFtpClient ) )
        return _InvoicFtpClient() as T;
      if (typeof(T) == typeof(IAttrStkzAktualisiererMapper))
        return _AttrStkzAktualisiererMapper() as T;
      return null;
    }

    /// <summary>
    /// Types in this method that are built with a direct new, rather than through a creator field,
    /// cannot be swapped by replacing a delegate.
    /// </summary>
    public T Erzeuge<T>() where T : class
    {
      if ( typeof( T ) == typeof( ILeinService ) )
        return _LeinImplementation() as T;

      if ( typeof( T ) == typeof( IEdemService ) )
        return new EdemImplementation() as T;

      if ( typeof( T ) == typeof( IEdexService ) )
        return new EdexImplementation() as T;

      // Without a parameter, ITaskAusfuehrer always resolves to the ORDRSP executor.
      // Erzeuge<T>(object) chooses the executor by task.
      if ( typeof( T ) == typeof( ITaskAusfuehrer ) )
        return new OrdRspTaskAusfuehrer() as T;

      // Returns a new Edem FTP configuration on each call.
      if ( typeof( T ) == typeof( IFtpKonfiguration ) )
        return new EdemFtpServerKonfiguration() as T;

      if ( typeof( T ) == typeof( IVemtVerzeichnisHochlader ) )
        return new VemtVerzeichnisHochlader() as T;

      if ( typeof( T ) == typeof( IReportVerzeichnisHochlader ) )
        return new ReportVerzeichnisHochlader() as T;

      if ( typeof( T ) == typeof( ISchaufensterArtikelVerzeichnisHochlader ) )
        return new SchaufensterArtikelVerzeichnisHochlader() as T;

      if (typeof(T) == typeof(Implementationen.EDI.Ftp.IElvoNexSchaufensterDateiHochlader))
        return new Implementationen.EDI.Ftp.ElvoNexSchaufensterDateiHochlader() as T;

      if ( typeof( T ) == typeof( ISchuhe24VerzeichnisHochlader ) )
        return new Schuhe24VerzeichnisHochlader() as T;
      if ( typeof( T ) == typeof( IShopfair24VerzeichnisHochlader ) )
        return new Shopfair24VerzeichnisHochlader() as T;
      if ( typeof( T ) == typeof( ISabuVerzeichnisHochlader ) )
        return new SabuVerzeichnisHochlader() as T;
      if (typeof(T) == typeof(ITdVerzeichnisHochlader))
        return new TdVerzeichnisHochlader() as T;
      if (typeof(T) == typeof(ITdSalesReportExportierer))
        return new Implementationen.TdSalesReportExportierer() as T;
      if ( typeof( T ) == typeof( IAuswahlArtikelService ) )
        return _AuswahlArtikelImplementation() as T;
      if ( typeof( T ) == typeof( IEdiZuordnungAusAenderungAktualisierer ) )
        return _EdiZuordnungAusAenderungAktualisierer() as T;
      if ( typeof( T ) == typeof( IWebBildProxy ) )
        return _WebBildProxy() as T;
      if ( typeof( T ) == typeof( IWebManuelleArtikelProxy ) )
        return _WebManuelleArtikelService() as T;
      if ( typeof( T ) == typeof( IAuftragsErmittler ) )
        return _AuftragsErmittler() as T;
      if ( typeof( T ) == typeof( IDesAdvAuftragsErmittler ) )
        return _DesAdvAuftragsErmittler() as T;
      if (typeof(T) == typeof(IStandardGroessengangErmittler))
        return _StandardGroessengangErmittler() as T;
      if (typeof(T) == typeof(IStandardWarengruppeErmittler))
        return _StandardWarengruppeErmittler() as T;
      if (typeof(T) == typeof(IBridgeGroessengangErmittler))
        return _BridgeGroessengangErmittler() as T;
      return null;
    }

    /// <summary>
    /// T is not used to choose the case; it only shapes the "as T" cast of the selected executor. A
    /// parameter that is not a Tasks value, including null, becomes 0, which reaches default unless
    /// a Tasks member has the value 0.
    /// </summary>
    public T Erzeuge<T>( object parameter ) where T : class
    {
      switch ( parameter is Tasks ? (Tasks) parameter : 0 )
      {
        case Tasks.NOS:
          return new NosTaskAusfuehrer() as T;
        case Tasks.ORDRSP:
          return new OrdRspTaskAusfuehrer() as T;
        case Tasks.DESADV:
          return new DesAdvTaskAusfuehrer() as T;
        case Tasks.INVOIC:
          return new InvoicTaskAusfuehrer() as T;
        case Tasks.FUNORDRSP:
          return new FunOrdRspTaskAusfuehrer() as T;
        case Tasks.FUNDESADV:
          return new FunDesAdvTaskAusfuehrer() as T;
        case Tasks.TGD_IMPORT:
          // The TGD import executor is the only one here that is given a constructor argument: a
          // new Edem FTP configuration.
          return new TdImportTaskAusfuehrer(new EdemFtpServerKonfiguration()) as T;
        case Tasks.TGD_SALES_REPORTS:
          return new TdSalesReportTaskAusfuehrer() as T;
        case Tasks.BTEORDRSP:
          return new BteOrdRspTaskAusfuehrer() as T;
        case Tasks.BTEDESADV:
          return new BteDesAdvTaskAusfuehrer() as T;
        case Tasks.SORTIMENTKENNZEICHEN_UMBENENNEN:
          return new SortimentkennzeichenTaskAusfuehrer() as T;
        case Tasks.PhotoboxImport:
          return new PhotoboxImportTaskAusfuehrer() as T;
        default:
          return null;
      }
    }

    #endregion
  }
}
