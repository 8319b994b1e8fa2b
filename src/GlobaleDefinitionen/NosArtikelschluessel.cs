namespace GlobaleDefinitionen
{
    /// <summary>
    /// Schlüssel eines Artikels (Grunddaten und Ausführung); gleich bei gleichen Schlüsseln.
    /// </summary>
    public class NosArtikelschluessel
    {
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }

        public override bool Equals(object obj)
        {
            var anderer = obj as NosArtikelschluessel;
            return anderer != null && anderer.KeyAgru == KeyAgru && anderer.KeyAaus == KeyAaus;
        }

        public override int GetHashCode()
        {
            return KeyAgru * 256 + KeyAaus;
        }
    }
}
