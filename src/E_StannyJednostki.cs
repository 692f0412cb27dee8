namespace DC2
{
    /// <summary>
    /// Wartości pola stan jednostki (P_Jednostka.stan).
    /// </summary>
    public static class E_StannyJednostki
    {
        public const int Stan = 0;
        public const int Chodzenie = 1;
        public const int Obracanie = 2;
        public const int Atak = 3;
        public const int Umieranie = 4;
    }
}
