using System;

namespace DC2
{
    /// <summary>
    /// Reusable table of 1000 numbers from 0 to 999 that are read in a cycle.
    /// </summary>
    class C_Los //singleton do pobierania liczb losowych
    {
        private int iteracja; //przechowuje postep w tablicy, jaki postep byl i od tego miejsca bedzie wylaczac liczby

        public int[] tablica; //przechowuje tablice z wartosciami pseudolosowymi

        public static C_Los instance;

        public static C_Los PobierzLos() //pobiera instancje dostepu do losowania, tworzy instancje jesli nie znajdzie.
        {
            if (instance == null)
                instance = new C_Los();
            return instance;
        }

        public void Utworz() //tworzy pusta tablice i zeruje postep
        {
            tablica = new int[1000];
            iteracja = 0;
        }

        public void Generuj() //wypelnia tablice liczbami losowymi
        {
            Random los = new Random();
            tablica = new int[1000];
            for (int a = 0; a < 1000; a++)
            {
                tablica[a] = los.Next(0, 1000);
            }
        }

        //metoda wysyła wartość losową
        public int Losowa()
        {
            // The index is moved forward before reading, so the first value returned is at index 1
            // and index 0 is read only after the wrap. Generuj must fill the table before any
            // numbers are read from it.
            iteracja++;
            if (iteracja == 1000)
            {
                iteracja = 0;
            }
            return tablica[iteracja];
        }
    }
}
