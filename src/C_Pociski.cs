/*
 * Keeps projectiles in a dictionary keyed by a running counter and advances them each frame. New
 * projectiles wait in a list and move into the dictionary in Obsluga, after ones flagged
 * do_usuniecia are removed; every remaining one is then updated. Drawing locks the same
 * dictionary.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace DC2
{
    class C_Pociski
    {
        /// <summary>
        /// DodajPocisk appends here without a lock; entries get keys only when StworzPociski runs.
        /// </summary>
        public List<C_Pocisk> pociski_do_dodania;//przechowuje pociski oczekujące na stworzenie
        public Dictionary<int, C_Pocisk> pociski;//przechowuje pociski chronione przed edycją w innym stanie niż kiedy lista stoi w miejscu
        /// <summary>
        /// Next key to assign; it only grows, so keys of removed projectiles are never reused.
        /// </summary>
        int indeksacja;

        public C_Pociski()
        {
            pociski = new Dictionary<int, C_Pocisk>();
            pociski_do_dodania = new List<C_Pocisk>();
            indeksacja = 0;
        }

        //metoda dodająca pocisk do oczekujących na stworzenie
        public void DodajPocisk(C_Pocisk nowy_pocisk)
        {
            pociski_do_dodania.Add(nowy_pocisk);            
        }
        //metoda tworząca pociski w odpowiedniej chwili
        private void StworzPociski()
        {
            if (pociski_do_dodania.Count > 0)
            {
                foreach (C_Pocisk i in pociski_do_dodania)
                {
                    lock (pociski)
                    {
                        pociski.Add(indeksacja, i);
                        indeksacja++;
                    }
                }
                pociski_do_dodania.Clear();
            }
        }

        //usuwanie pocisków
        private void UsunPociski()
        {
            bool szukaj = true;
            while (szukaj)
            {
                // Each cycle removes at most one projectile, so three flagged projectiles take
                // four cycles, the last finding none.
                szukaj = UsunPociskiCykl();
            }
        }

        private bool UsunPociskiCykl()
        {
            lock (pociski)
            {
                foreach (KeyValuePair<int, C_Pocisk> i in pociski)
                {
                    if (i.Value.do_usuniecia)
                    {
                        // Returning right after Remove stops enumerating the modified dictionary,
                        // which would throw on the next step.
                        pociski.Remove(i.Key);
                        return true;
                    }
                }
            }
            return false;
        }

        //metoda rysująca pociski
        public void NarysujPociski(SpriteBatch spriteBatch)
        {
            lock (pociski)
            {
                foreach (KeyValuePair<int, C_Pocisk> i in pociski)
                {
                    // The map bounds are checked before the fog lookup, so a projectile outside
                    // the map never indexes the fog array; only cells with fog value 2 are drawn.
                    if (i.Value.PozycjaP.X >= 0 && i.Value.PozycjaP.X < C_Potyczka.PobierzPotyczke().mapa.wymiar.X &&
                        i.Value.PozycjaP.Y >= 0 && i.Value.PozycjaP.Y < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y &&
                        C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[i.Value.PozycjaP.X, i.Value.PozycjaP.Y] == 2) i.Value.Narysuj(spriteBatch);
                }
            }
        }

        //metoda obsługująca pociski
        public void Obsluga()
        {
            // Removal runs before update, so a projectile flagged during this frame's update stays
            // until the next Obsluga.
            UsunPociski();
            StworzPociski();

            lock (pociski)
            {
                foreach (KeyValuePair<int, C_Pocisk> i in pociski)
                {
                    i.Value.Obsluga();
                }
            }
        }
    }
}
