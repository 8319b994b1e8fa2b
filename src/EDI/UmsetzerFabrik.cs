/*
 * Maps each article property to a new converter that writes that property into an Artikel. Every
 * call constructs a fresh instance with its parameterless constructor. Converters that accept
 * services therefore get their default implementations, as UmsetzerFedasGg and
 * UmsetzerHandelsmarke do. Some properties share a converter type. Any value not handled here
 * throws ArgumentOutOfRangeException.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class UmsetzerFabrik : IUmsetzerFabrik
    {
        public IUmsetzer<Artikel> Erzeuge(Artikeleigenschaft eigenschaft)
        {
            switch (eigenschaft)
            {
                case Artikeleigenschaft.Farbe:
                    return new UmsetzerFarbe();
                case Artikeleigenschaft.MaterialOberflaeche:
                    return new UmsetzerMaterial();
                case Artikeleigenschaft.Jahreszeitenkennzeichen:
                    return new UmsetzerJahreszeitenkennzeichen();
                case Artikeleigenschaft.Warengruppe:
                    return new UmsetzerWarengruppe();
                case Artikeleigenschaft.Weite:
                    return new UmsetzerWeite();
                case Artikeleigenschaft.Absatz:
                    return new UmsetzerAbsatz();
                case Artikeleigenschaft.Branche:
                    return new UmsetzerBranche();
                // This property is handled by the Futter converter.
                case Artikeleigenschaft.ArtikelInIhremVs:
                    return new UmsetzerFutter();
                case Artikeleigenschaft.Form:
                    return new UmsetzerForm();
                case Artikeleigenschaft.Erlebnis:
                    return new UmsetzerErlebnis();
                case Artikeleigenschaft.Sohle:
                    return new UmsetzerSohle();
                case Artikeleigenschaft.SelviroArtikelnummer:
                    return new UmsetzerSelviroArtikelnummer();
                // The clothing product group reuses the same converter type as Warengruppe.
                case Artikeleigenschaft.WarengruppeKonfektion:
                    return new UmsetzerWarengruppe();
                case Artikeleigenschaft.SortimentskennzeichenKonfektion:
                    return new UmsetzerSortimentskennzeichen();
                case Artikeleigenschaft.Konditionsgruppe:
                    return new UmsetzerKonditionsgruppe();
                // All four Nuremberg measurements share one converter type.
                case Artikeleigenschaft.NuernbergerBrustumfangInMm:
                case Artikeleigenschaft.NuernbergerSchrittInMm:
                case Artikeleigenschaft.NuernbergerSchrittKurzInMm:
                case Artikeleigenschaft.NuernbergerSchrittLangInMm:
                    return new UmsetzerSelviroMasse();
                case Artikeleigenschaft.SelviroSortiert:
                    return new UmsetzerSortiert();
                case Artikeleigenschaft.SelviroVertriebsstatus:
                    return new UmsetzerVertriebsstatus();
                case Artikeleigenschaft.SelviroShopLangtext:
                    return new UmsetzerShopLangtext();
                // The trade mark converter does nothing when its first property is missing,
                // unnamed or of another kind.
                case Artikeleigenschaft.Handelsmarke:
                    return new UmsetzerHandelsmarke();
                // This converter can create a new size run in the database when none matches the
                // property's Id.
                case Artikeleigenschaft.FedasGroessengang:
                    return new UmsetzerFedasGg();
                case Artikeleigenschaft.HerstellerBestellNr:
                    return new UmsetzerHerstellerBestellNr();
                case Artikeleigenschaft.LieferantenBestellNr:
                    return new UmsetzerLieferantenBestellNr();
                case Artikeleigenschaft.Modell:
                    return new UmsetzerModell();
                case Artikeleigenschaft.KatalogNr:
                    return new UmsetzerKatalogNr();
                case Artikeleigenschaft.Mwst:
                    return new UmsetzerMwst();
                case Artikeleigenschaft.ManuellerArtikel:
                    return new UmsetzerManuellerArtikel();
                case Artikeleigenschaft.Lagerplatz:
                    return new UmsetzerLagerplatz();
                case Artikeleigenschaft.Artikelbeschreibung:
                    return new UmsetzerArtikelbeschreibung();
                // Enum values without a case, including ones added later, end up here.
                default:
                    throw new ArgumentOutOfRangeException("eigenschaft");
            }
        }
    }
}
