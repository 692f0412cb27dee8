namespace DC2
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// Zepsół startowy
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1()){
                game.Run();
            }
        }
    }
#endif
}
