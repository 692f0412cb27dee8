namespace DC2
{
    /// <summary>
    /// Stałe liczbowe nazwane od swoich wartości.
    /// </summary>
    public static class Consts
    {
        public const int C0 = 0;
        public const int C1 = 1;
        public const int C2 = 2;
        public const int C4 = 4;
        public const int C6 = 6;
        public const int C8 = 8;
        public const int C9 = 9;
        public const int C10 = 10;
        public const int C12 = 12;
        public const int C14 = 14;
        public const int C16 = 16;
        public const int C20 = 20;
        public const int C25 = 25;
        public const int C60 = 60;
        public const int C100 = 100;
        public const int C110 = 110;
        public const int C200 = 200;
        public const int C500 = 500;
        public const int C1000 = 1000;
        public const int CMINUS2 = -2;
        public const int CMINUS16 = -16;
        public const float C2f = 2f;
        public const float F0 = 0f;
        public const float F075 = 0.75f;
        public const float F08 = 0.8f;
        public const float F09 = 0.9f;
        public const float F1 = 1f;
    }
}
