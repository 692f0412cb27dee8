/*
 * Holds one player's settings, income, building states and two fog-of-war grids sized to the map.
 * Odswierz_Mgle_Wojny first lowers every cell marked 2 to 1 in mgla_wojny_new. It then marks with
 * 2 the cells within sight of each unit whose color relates to this player as Sojusznik, and
 * finally copies the whole grid into mgla_wojny. Odswierz recomputes przyrost from this color's
 * Exploiter units and then refreshes the C_Baza built for the same color.
 */
using System;
using System.Collections.Generic;

namespace DC2
{
    class C_Gracz
    {
        /// <summary>
        /// zmienne publiczne
        /// </summary>
        public int indeks;
        public string nick;
        public int rasa;
        public int kolor;
        public int team;
        public int startowisko;
        public int perta7;
        public C_Baza baza;
        public int przyrost;
        /// <summary>
        /// Both grids are indexed [x, y] by map cell; the loops below use j for x and i for y.
        /// </summary>
        public int[,] mgla_wojny;
        public int[,] mgla_wojny_new;

        /// <summary>
        /// konstruktor podstawowy
        /// </summary>
        public C_Gracz(int numer, string nick_gracza, int rasa_gracza, int kolor_gracza, int team_gracza, int pozycja_startowa)
        {
            indeks = numer;
            nick = nick_gracza;
            rasa = rasa_gracza;
            kolor = kolor_gracza;
            team = team_gracza;
            startowisko = pozycja_startowa;
            // Only this constructor sets perta7 to 1000; the empty constructor below leaves it at
            // the default 0.
            perta7 = 1000;
            baza = new C_Baza(kolor);
            mgla_wojny = new int[C_Potyczka.PobierzPotyczke().mapa.wymiar.X,C_Potyczka.PobierzPotyczke().mapa.wymiar.Y];
            mgla_wojny_new = new int[C_Potyczka.PobierzPotyczke().mapa.wymiar.X, C_Potyczka.PobierzPotyczke().mapa.wymiar.Y];
            for (int i = 0; i < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y; ++i)
                for (int j = 0; j < C_Potyczka.PobierzPotyczke().mapa.wymiar.X; ++j)
                {
                    mgla_wojny[j, i] = 0;
                    mgla_wojny_new[j, i] = 0;
                }
        }

        /// <summary>
        /// konstruktor pusty
        /// </summary>
        public C_Gracz(int numer)
        {
            indeks = numer;
            nick = "";
            rasa = -1;
            kolor = -1;
            team = -1;
            startowisko = -1;
            mgla_wojny = new int[C_Potyczka.PobierzPotyczke().mapa.wymiar.X, C_Potyczka.PobierzPotyczke().mapa.wymiar.Y];
            mgla_wojny_new = new int[C_Potyczka.PobierzPotyczke().mapa.wymiar.X, C_Potyczka.PobierzPotyczke().mapa.wymiar.Y];
            for (int i = 0; i < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y; ++i)
                for (int j = 0; j < C_Potyczka.PobierzPotyczke().mapa.wymiar.X; ++j)
                {
                    mgla_wojny[j, i] = 0;
                    mgla_wojny_new[j, i] = 0;
                }
        }

        public void Odswierz_Mgle_Wojny()
        {
            for (int i = 0; i < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y; ++i)
                for (int j = 0; j < C_Potyczka.PobierzPotyczke().mapa.wymiar.X; ++j)
                {
                    // Cells seen on the last refresh but not on this one end at 1; once marked, a
                    // cell never turns back to 0.
                    if (mgla_wojny_new[j, i] == 2)
                        mgla_wojny_new[j, i] = 1;
                }

            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                lock (C_Potyczka.PobierzPotyczke().jednostki.listagraficzna)
                    foreach (KeyValuePair<int, C_Unit> pojedyncza in C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                    {
                        if (C_Potyczka.PobierzPotyczke().jednostki.Relacja(pojedyncza.Value.kolor, kolor) == E_Relacja.Sojusznik)
                            OdslonWidokJednostki(pojedyncza.Value);
                    }

            // This class writes mgla_wojny only here, after all marking is done, so it never holds
            // a half-built refresh.
            for (int i = 0; i < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y; ++i)
                for (int j = 0; j < C_Potyczka.PobierzPotyczke().mapa.wymiar.X; ++j)
                {
                        mgla_wojny[j, i] = mgla_wojny_new[j, i];
                }
        }

        private void OdslonWidokJednostki(C_Unit jednostka)
        {
            int zasieg=0;
            // Each godzina from 0 to 35 matches one branch, and any other value leaves zasieg at
            // 0. Between the full-day hours 3 to 15 and the full-night hours 21 to 33, the range
            // steps through weighted means. With day 8 and night 4, godzina 17 gives (16 + 4) / 3
            // = 6 by integer division, and godzina 19 gives (8 + 8) / 3 = 5.
            if (C_Potyczka.PobierzPotyczke().godzina == 34 || C_Potyczka.PobierzPotyczke().godzina == 20)
                zasieg = (jednostka.zasieg_widzenia_dzien + 3 * jednostka.zasieg_widzenia_noc) / 4;
            if (C_Potyczka.PobierzPotyczke().godzina == 35 || C_Potyczka.PobierzPotyczke().godzina == 19)
                zasieg = (jednostka.zasieg_widzenia_dzien + 2 * jednostka.zasieg_widzenia_noc) / 3;
            if (C_Potyczka.PobierzPotyczke().godzina == 0 || C_Potyczka.PobierzPotyczke().godzina == 18)
                zasieg = (jednostka.zasieg_widzenia_dzien + jednostka.zasieg_widzenia_noc) / 2;
            if (C_Potyczka.PobierzPotyczke().godzina == 1 || C_Potyczka.PobierzPotyczke().godzina == 17)
                zasieg = (2 * jednostka.zasieg_widzenia_dzien + jednostka.zasieg_widzenia_noc) / 3;
            if (C_Potyczka.PobierzPotyczke().godzina == 2 || C_Potyczka.PobierzPotyczke().godzina == 16)
                zasieg = (3 * jednostka.zasieg_widzenia_dzien + jednostka.zasieg_widzenia_noc) / 4;
            if (C_Potyczka.PobierzPotyczke().godzina >= 3 && C_Potyczka.PobierzPotyczke().godzina <= 15)
                zasieg = jednostka.zasieg_widzenia_dzien;
            if (C_Potyczka.PobierzPotyczke().godzina >= 21 && C_Potyczka.PobierzPotyczke().godzina <= 33)
                zasieg = jednostka.zasieg_widzenia_noc;

            // Scans the square around the unit, skips cells off the map, and marks those within
            // zasieg + 0.25 cells. With zasieg 2, the cell at offset (2, 1), about 2.24 away, is
            // marked, while (2, 2), about 2.83 away, is not. A zasieg of 0 marks only the unit's
            // own cell.
            for (int j = jednostka.PozycjaP.Y - zasieg; j <= jednostka.PozycjaP.Y + zasieg; j++)
                for (int k = jednostka.PozycjaP.X - zasieg; k <= jednostka.PozycjaP.X + zasieg; k++)
                    if (k >= 0 && k < C_Potyczka.PobierzPotyczke().mapa.wymiar.X && j >= 0 && j < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y)
                        if (Math.Sqrt(Math.Pow(k - jednostka.PozycjaP.X, 2) + Math.Pow(j - jednostka.PozycjaP.Y, 2)) <= zasieg + 0.25)
                            mgla_wojny_new[k, j] = 2;


        }


        void PoliczPrzyrost()
        {
            int przyrost_nowej = 0;
            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                lock (C_Potyczka.PobierzPotyczke().jednostki.listagraficzna)
                    foreach (KeyValuePair<int, C_Unit> pojedyncza in C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                        if (pojedyncza.Value.kolor == kolor && pojedyncza.Value.rodzaj == E_RodzajJednostki.Exploiter)
                            przyrost_nowej += ((J_Exploiter)pojedyncza.Value).ile_zarabia;
            // The sum is built in a local and assigned once, so przyrost holds only complete
            // totals.
            przyrost = przyrost_nowej;
        }


        public void Odswierz()
        {
            PoliczPrzyrost();
            baza.Odswierz();
        }
    }
}
