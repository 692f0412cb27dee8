namespace DC2
{
    /// <summary>
    /// określa do jakiej kategorii "pancerza" należy jednostka
    /// </summary>
    public enum E_PancerzJednostki
    {
        /// <summary>
        /// The "H" variants are separate categories alongside the base ones.
        /// </summary>
        Budynek,
        BudynekH,
        Piechota,
        PiechotaH,
        Pojazdy,
        PojazdyH
    }
}
