namespace DC2
{
    /// <summary>
    /// rodzaj obiektu na mapie; w nomenklaturze gry zwany eksploracją
    /// </summary>
    public enum E_TypObiektu
    {
        /// <summary>
        /// Default value (0); Zloze is a deposit, which the minimap casts to O_Petra7.
        /// </summary>
        Nieokreslono,
        Zloze
    }
}
