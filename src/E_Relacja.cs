namespace DC2
{
    /// <summary>
    /// określa stosunek do innego obiektu(sojuszniczy, wrogi)
    /// </summary>
    public enum E_Relacja
    {
        /// <summary>
        /// Default value (0) when the relation has not been set.
        /// </summary>
        Nieokreslono,
        Sojusznik,
        Wrog
    }
}
