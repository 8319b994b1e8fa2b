/*
 * Processes imported invoice data in two steps that share one FehlerObjekt. First the invoices are
 * updated, then goods-receipt assignments are made, but only if the first step recorded no errors.
 * Verarbeite must call _AktualisiereInvoice first, because that step creates _Fehler, which
 * _ErzeugeZuordnungen reads.
 */
using System;
using ElvoNex.Datenzugriff.Edi;
using ElvoNex.Implementationen;
using ElvoNex.Implementationen.Edifact.Import;
using GlobaleDefinitionen;
using Implementationen.EDI.Edifact;

namespace Implementationen.EDI
{
  public class InvoicDatenVerarbeiter : IEdifactDatenVerarbeiter
  {
    private readonly IInvDatenAktualisierer _InvDatenAktualisierer;
    private readonly IInvoicWeZuordner _InvoicWeZuordner;
    private FehlerObjekt _Fehler;
    private ServerParameter _ServerParameter;

    public InvoicDatenVerarbeiter()
      : this( new InvDatenAktualisierer(), new InvoicWeZuordner() )
    {
    }

    public InvoicDatenVerarbeiter( IInvDatenAktualisierer invDatenAktualisierer, IInvoicWeZuordner invoicWeZuordner )
    {
      _InvDatenAktualisierer = invDatenAktualisierer;
      _InvoicWeZuordner = invoicWeZuordner;
    }

    public FehlerObjekt Verarbeite( ServerParameter serverParameter )
    {
      _ServerParameter = serverParameter;
      _AktualisiereInvoice();
      _ErzeugeZuordnungen();
      return _Fehler;
    }

    private void _AktualisiereInvoice()
    {
      // A new error object is created on each run, so errors from an earlier call on this instance
      // are not carried over.
      _Fehler = new FehlerObjekt();
      try
      {
        _Fehler.AddRange( _InvDatenAktualisierer.AktualisiereInvoice( _ServerParameter ) );
      }
      catch ( Exception fehler )
      {
        ElvoNex.LogSchreiber.SchreibeException( fehler, _ServerParameter.UserId, "InvoicDatenVerarbeiter" );
        _Fehler.Add( fehler.ToString() );
      }
    }

    private void _ErzeugeZuordnungen()
    {
      if ( _Fehler.HatFehler() )
        return;

      // This step has no try/catch, so an exception from WeiseZu reaches the caller of Verarbeite.
      _Fehler.AddRange( _InvoicWeZuordner.WeiseZu( _ServerParameter ) );
    }

    public string ErmittleMeldungsText( ServerParameter serverParameter )
    {
      // Always returns an empty string, whatever the parameter is.
      return string.Empty;
    }
  }
}
