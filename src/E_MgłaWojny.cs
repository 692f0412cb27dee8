namespace DC2
{
    /// <summary>
    /// Wartości pól mgły wojny gracza (C_Gracz.mgla_wojny).
    /// </summary>
    public enum E_MgłaWojny
    {
        NieOdkryte = 0,
        Odkryte = 1,
        WZasięguWzroku = 2
    }
}
