namespace DC2
{
    /// <summary>
    /// określa jaki typ jednostki wchodzi w grę
    /// </summary>
    public enum E_TypJednostki
    {
        /// <summary>
        /// Default value (0), so a new unit has no type until one is assigned.
        /// </summary>
        Nieokreslono,
        /// <summary>
        /// wszelkie spękane skały i płyty służące do maskowania
        /// </summary>
        ElementTla,
        /// <summary>
        /// każdorakie budynki: exo, bunkry, trening, bramy stargate, wieże
        /// </summary>
        Budynek,
        /// <summary>
        /// jednostki za wyjątkiem tych z kategorii elementów tła
        /// </summary>
        Jednostka
    }
}
