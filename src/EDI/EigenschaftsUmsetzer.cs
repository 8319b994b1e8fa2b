/*
 * Converts properties into an Artikel through converters from a factory. Setze collects properties
 * fluently. SetzeUm creates the converter for one property, passes it all collected properties and
 * then the property itself, and applies the result to Artikel. ServerParameter and Artikel must be
 * set before SetzeUm, or it throws ArgumentException. The collected list is cleared after every
 * SetzeUm, so properties added with Setze apply only to the next conversion.
 */
using System;
using System.Collections.Generic;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
	public class EigenschaftsUmsetzer : IEigenschaftsUmsetzer
	{
		private readonly IUmsetzerFabrik _UmsetzerFabrik;
		private readonly IList<Umsetzungseigenschaft> _Eigenschaften = new List<Umsetzungseigenschaft>();

		public Artikel Artikel { get; set; }
		public ServerParameter ServerParameter { get; set; }

		public IList<Umsetzungseigenschaft> Eigenschaften
		{
			get { return _Eigenschaften; }
		}

		public EigenschaftsUmsetzer()
		{
			_UmsetzerFabrik = new UmsetzerFabrik();
		}

		public EigenschaftsUmsetzer(IUmsetzerFabrik umsetzerFabrik)
		{
			_UmsetzerFabrik = umsetzerFabrik;
		}

		/// <summary>
		/// Returns this so several Setze calls can be chained before SetzeUm.
		/// </summary>
		public IEigenschaftsUmsetzer Setze(Umsetzungseigenschaft eigenschaft)
		{
			_Eigenschaften.Add(eigenschaft);

			return this;
		}

		public void SetzeUm(Umsetzungseigenschaft eigenschaft)
		{
			_PruefeParameter(eigenschaft);
			_PruefeProperties();

			try
			{
				// Inside the try: a property the factory has no converter for is logged and
				// skipped like any other conversion error.
				var umsetzer = _UmsetzerFabrik.Erzeuge(eigenschaft.Eigenschaft);
				umsetzer.ServerParameter = this.ServerParameter;

				foreach (var eigenschaftZumUmrechnen in _Eigenschaften)
				{
					umsetzer.Setze(eigenschaftZumUmrechnen);
				}

				umsetzer.Setze(eigenschaft).In(Artikel);
			}
			catch (Exception e)
			{
				// Conversion errors are only logged and not rethrown, so the caller cannot see
				// that Artikel was left unchanged.
				LogSchreiber.SchreibeException(e, this.ServerParameter.UserId, "IPOS");
			}

			// Clearing after the catch empties the list on failure too, so nothing carries over to
			// the next conversion.
			_Eigenschaften.Clear();
		}

		private static void _PruefeParameter(Umsetzungseigenschaft eigenschaft)
		{
			if (eigenschaft == null)
			{
				throw new ArgumentNullException("eigenschaft");
			}
		}

		private void _PruefeProperties()
		{
			if (this.ServerParameter == null)
			{
				throw new ArgumentException("ServerParameter");
			}
			if (Artikel == null)
			{
				throw new ArgumentException("Artikel");
			}
		}
	}
}
