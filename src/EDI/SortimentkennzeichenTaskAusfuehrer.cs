/*
 * Adapts the assortment-code update to ITaskAusfuehrer. FuehreAus passes the task's last execution
 * time and stores the outcome in ExportErfolgreich, which callers read after the call.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
	public class SortimentkennzeichenTaskAusfuehrer : ITaskAusfuehrer
	{
		protected ISortimentkennzeichenAktualisierer _SortimentkennzeichenAktualisierer;

		private bool _ExportErfolgreich;

		public bool ExportErfolgreich => _ExportErfolgreich;

		public SortimentkennzeichenTaskAusfuehrer()
			: this(new SortimentkennzeichenAktualisierer())
		{
		}

		public SortimentkennzeichenTaskAusfuehrer(ISortimentkennzeichenAktualisierer sortimentkennzeichenAktualisierer)
		{
			_SortimentkennzeichenAktualisierer = sortimentkennzeichenAktualisierer;
		}

		public void FuehreAus(Task task, ServerParameter parameter)
		{
			try
			{
				FehlerObjekt fehlerObjekt = _SortimentkennzeichenAktualisierer.AktualisiereSontimentkennzeichen(parameter, task.task_letzteausfuehrung);
				// A null FehlerObjekt counts as failure, just as one reporting HatFehler() does.
				_ExportErfolgreich = fehlerObjekt != null && !fehlerObjekt.HatFehler();
			}
			catch (Exception)
			{
				// Exceptions are swallowed here, so the flag is the only signal a caller gets.
				_ExportErfolgreich = false;
			}
		}
	}
}
