namespace DC2
{
    /// <summary>
    /// Wartości pól mgły wojny gracza (C_Gracz.mgla_wojny).
    /// </summary>
    public enum E_MgłaWojny
    {
        /// <summary>
        /// 0 is a tile never seen, 1 one seen before.
        /// </summary>
        WZasięguWzroku = 2
    }
}
