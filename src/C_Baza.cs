/*
 * Keeps, for one player color, whether each of four building kinds is absent, owned or being
 * carried inside a DropShip. Odswierz rebuilds all four states from scratch by scanning the shared
 * unit dictionary, and SprawdzJednostke maps a single unit to the field it affects.
 */
using System.Collections.Generic;

namespace DC2
{
    class C_Baza
    {
        int kolor;
        public E_StanBudynku exocenter;
        public E_StanBudynku barracks;
        public E_StanBudynku scipod;
        public E_StanBudynku roboftr;

        public C_Baza(int kolor_gracza)
        {
            kolor = kolor_gracza;
            exocenter = E_StanBudynku.Nieposiada;
            barracks = E_StanBudynku.Nieposiada;
            scipod = E_StanBudynku.Nieposiada;
            roboftr = E_StanBudynku.Nieposiada;
        }

        public void Odswierz()
        {
            // States are reset first, so a building that no longer exists drops back to Nieposiada
            // on this refresh.
            exocenter = E_StanBudynku.Nieposiada;
            barracks = E_StanBudynku.Nieposiada;
            roboftr = E_StanBudynku.Nieposiada;
            scipod = E_StanBudynku.Nieposiada;

            // The dictionary is enumerated while holding both locks, taken in the same order as in
            // C_Gracz: jednostki first, then listagraficzna.
            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                lock (C_Potyczka.PobierzPotyczke().jednostki.listagraficzna)
                    foreach (KeyValuePair<int, C_Unit> pojedyncza in C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                    {
                        if (pojedyncza.Value.kolor == kolor)
                        {
                            if (pojedyncza.Value.typ == E_TypJednostki.ElementTla && pojedyncza.Value.rodzaj == E_RodzajJednostki.DropShip)
                                foreach (C_Unit jednostka_wbudowana in ((J_DropShip)pojedyncza.Value).ladownia)
                                    SprawdzJednostke(jednostka_wbudowana, E_StanBudynku.Wbudowie);

                            // Cargo is checked before its carrier, and units are checked in
                            // dictionary order. When two matching units of one kind exist,
                            // whichever is checked last sets the state.
                            SprawdzJednostke(pojedyncza.Value, E_StanBudynku.Posiada);
                        }
                    }
        }

        void SprawdzJednostke(C_Unit jednostka, E_StanBudynku stan)
        {
            // Only units of type Budynek change a field; any other unit leaves all four states as
            // they are.
            if (jednostka.typ == E_TypJednostki.Budynek && jednostka.rodzaj == E_RodzajJednostki.ExoCenter)
                exocenter = stan;
            else
                if (jednostka.typ == E_TypJednostki.Budynek && jednostka.rodzaj == E_RodzajJednostki.Barracks)
                    barracks = stan;
                else
                    if (jednostka.typ == E_TypJednostki.Budynek && jednostka.rodzaj == E_RodzajJednostki.SciPod)
                        scipod = stan;
                    else
                        if (jednostka.typ == E_TypJednostki.Budynek && jednostka.rodzaj == E_RodzajJednostki.RoboFtr)
                            roboftr = stan;
        }
    }
}
