namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Das Feld einer Artikeländerung, benannt wie die Spalte des Änderungsprotokolls
    /// (bkor_farbe, bkor_matr, bkor_warengrp, bkor_weite ...).
    /// </summary>
    public class AenderungsFeld
    {
        public string Feldname { get; set; }
    }
}
