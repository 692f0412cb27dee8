/*
 * A registry of game units keyed by an increasing integer id. New units are queued and only join
 * the dictionary during Obsluga, after flagged units have been destroyed and removed. Beside the
 * dictionary, listagraficzna keeps the ids in draw order, and a periodic partial bubble sort keeps
 * it roughly ordered by Y. The queries find enemies in range, allies nearby, the unit on a tile or
 * units in a screen rectangle. They use team relations from C_Potyczka and treat a fog-of-war
 * value of 2 as visible. Most methods lock jednostki first and listagraficzna second, always in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    internal class C_Jednostki
    {
        /// <summary>
        /// Units waiting for an id; DodajJednostke fills this list and StworzJednostki empties it.
        /// </summary>
        public List<C_Unit> jednostki_do_dodania;
        /// <summary>
        /// Id to unit. Ids come from indeksacja and are not reused within one instance, because
        /// that counter only grows.
        /// </summary>
        public Dictionary<int, C_Unit> jednostki;
        /// <summary>
        /// The same ids as jednostki, in the order the draw methods visit them. New ids go to the
        /// front until the next sort moves them.
        /// </summary>
        public List<int> listagraficzna; //Do sortowania.
        /// <summary>
        /// The next id to hand out; it is only ever incremented.
        /// </summary>
        int indeksacja;
        /// <summary>
        /// Obsluga ticks left until the next sort pass. It is reset to 10 × the sort's return
        /// value, or to 1 after new units arrive.
        /// </summary>
        int interwal; //sortowanie

        public C_Jednostki()
        {
            jednostki = new Dictionary<int, C_Unit>();
            jednostki_do_dodania = new List<C_Unit>();
            listagraficzna = new List<int>();
            indeksacja = 0;
            interwal = 10;
        }

        /// <summary>
        /// Only queues the unit. It is invisible to every query here until the next Obsluga runs
        /// StworzJednostki.
        /// </summary>
        public void DodajJednostke(C_Unit nowa_jednostka)
        {
            jednostki_do_dodania.Add(nowa_jednostka);
        }

        /// <summary>
        /// Each queued unit gets id = indeksacja, in queue order. For example, with indeksacja 5
        /// and two queued units they become ids 5 and 6, and the draw list starts [6, 5, ...].
        /// Setting interwal to 1 makes the decrement later in the same Obsluga reach zero, so the
        /// newcomers are sorted on that tick.
        /// </summary>
        void StworzJednostki()
        {
            if (jednostki_do_dodania.Count > 0)
            {
                foreach (C_Unit noweJednostki in jednostki_do_dodania)
                {
                    lock (jednostki)
                    {
                        lock (listagraficzna)
                        {
                            jednostki.Add(indeksacja, noweJednostki);
                            listagraficzna.Insert(0, indeksacja);
                            indeksacja++;
                        }
                    }
                }
                jednostki_do_dodania.Clear();
                interwal = 1;
            }
        }

        /// <summary>
        /// Each cycle removes at most one unit, so the loop repeats until a full scan finds nothing
        /// flagged. With k flagged units the dictionary is scanned k + 1 times.
        /// </summary>
        void UsunJednostki()
        {
            bool czydalejdo_usuniecia = true;
            while (czydalejdo_usuniecia)
            {
                czydalejdo_usuniecia = UsunJednostkiCykl();
            }
        }
        /// <summary>
        /// Okresla jakie sa relacje miedzy dwoma jedostkami.
        /// </summary>
        public E_Relacja Relacja(int kolor1, int kolor2)
        {
            // Colour -1 means a unit without an owner and gives Nieokreslono. Otherwise both
            // colours are mapped to player indexes and their teams are compared. Equal teams,
            // including two units of the same colour, count as Sojusznik.
            if (kolor1 != -1 && kolor2 != -1)
            {
                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(kolor1)].team != C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(kolor2)].team)
                    return E_Relacja.Wrog;
                else
                    return E_Relacja.Sojusznik;
            }
            else
                return E_Relacja.Nieokreslono;
        }
        /// <summary>
        /// Same rule as the colour overload, applied to the units' kolor fields.
        /// </summary>
        public E_Relacja Relacja(C_Unit jed1, C_Unit jed2)
        {
            if (jed1.kolor != -1 && jed2.kolor != -1)
            {
                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(jed1.kolor)].team != C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(jed2.kolor)].team)
                    return E_Relacja.Wrog;
                else
                    return E_Relacja.Sojusznik;
            }
            else
                return E_Relacja.Nieokreslono;
        }

        /// <summary>
        /// Usuwa jednostki.
        /// </summary>
        bool UsunJednostkiCykl()
        {
            // The method returns as soon as one unit is removed, because continuing a foreach over
            // a Dictionary after Remove would throw on the next step. The unit's Destruktor runs
            // first. The id then leaves both collections and the current selection, so no stale id
            // remains for drawing or for the selection.
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jednostka in jednostki)
                    {
                        if (jednostka.Value.do_usuniecia)
                        {
                            jednostka.Value.Destruktor();
                            jednostki.Remove(jednostka.Key);
                            listagraficzna.Remove(jednostka.Key);
                            C_Potyczka.PobierzPotyczke().interakcja.WyrzucZZaznaczenie(jednostka.Key);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Zwraca pierwsza napotkana jednostke danego rodzaju i typu oraz koloru.
        /// </summary>
        public C_Unit ZrwocJednosteke(int kolor_jednostki, E_RodzajJednostki rodzaj_jednostki, E_TypJednostki typ_jednostki)
        {
            // "First" means first in dictionary enumeration order. All three of colour, kind and
            // type must match; returns null when none does.
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jednostka in jednostki)
                    {
                        if (jednostka.Value.kolor == kolor_jednostki && jednostka.Value.rodzaj == rodzaj_jednostki && jednostka.Value.typ == typ_jednostki)
                        {
                            return jednostka.Value;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Sprawdza czy wroga jest w okolicy do jednostki uzywajac zasiegu broni.
        /// </summary>
        public bool WrogWOkolicy(C_Unit jednostka)
        {
            // A hit needs four things: a different unit, an enemy by team, hp above zero, and a
            // visible tile (value 2) in the fog map of the asking unit's player. The distance must
            // be at most 1.5 × zasieg_broni; with zasieg_broni 100 the radius is 150. Relacja is
            // checked first and && short-circuits, so the fog lookup by jednostka.kolor is reached
            // only when both colours are set.
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jdnwrg in jednostki)
                    {
                        if (jdnwrg.Value != jednostka)
                        {
                            if (Relacja(jdnwrg.Value, jednostka) == E_Relacja.Wrog && jdnwrg.Value.hp > 0)
                            {
                                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(jednostka.kolor)].mgla_wojny[jdnwrg.Value.PozycjaP.X, jdnwrg.Value.PozycjaP.Y] == 2)
                                {
                                    if (Vector2.Distance(jednostka.pozycja, jdnwrg.Value.pozycja) <= (jednostka.zasieg_broni * 1.5))
                                        return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Sprawdza czy wroga jest w okolicy do jednostki uzywajac zasiegu broni.
        /// </summary>
        public int WrogZOkolicy(C_Unit jednostka)
        {
            // Same test as WrogWOkolicy, but returns the key of the first enemy found in
            // enumeration order, or -1 when there is none.
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jdnwrg in jednostki)
                    {
                        if (jdnwrg.Value != jednostka)
                        {
                            if (Relacja(jdnwrg.Value, jednostka) == E_Relacja.Wrog && jdnwrg.Value.hp > 0)
                            {
                                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(jednostka.kolor)].mgla_wojny[jdnwrg.Value.PozycjaP.X, jdnwrg.Value.PozycjaP.Y] == 2)
                                {
                                    if (Vector2.Distance(jednostka.pozycja, jdnwrg.Value.pozycja) <= (jednostka.zasieg_broni * 1.5))
                                        return jdnwrg.Key;
                                }
                            }
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Zwraca indeksy jednostek przyjacielskich do siebie.
        /// </summary>
        public List<int> SojusznicyObok(C_Unit jednostka)
        {
            // Collects the ids of every living ally within 75 of the unit, with no fog check. The
            // unit itself is excluded, and the list is empty, not null, when nobody qualifies.
            List<int> indeksy = new List<int>();

            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jdnwrg in jednostki)
                    {
                        if (jdnwrg.Value != jednostka)
                        {
                            if (Relacja(jdnwrg.Value, jednostka) == E_Relacja.Sojusznik && jdnwrg.Value.hp > 0)
                            {
                                if (Vector2.Distance(jednostka.pozycja, jdnwrg.Value.pozycja) <= 75f)
                                    indeksy.Add(jdnwrg.Key);
                            }
                        }
                    }
                }
            }
            return indeksy;
        }
        /// <summary>
        /// Sprawdza czy wroga jest w okolicy do jednostki uzywajac zasiegu broni.
        /// </summary>
        public bool WrogWZasiegu(C_Unit jednostka)
        {
            // Same filters as WrogWOkolicy, but the radius is exactly zasieg_broni instead of 1.5
            // times it. An enemy at 120 with zasieg_broni 100 counts there but not here.
            foreach (KeyValuePair<int, C_Unit> jdnwrg in jednostki)
            {
                if (jdnwrg.Value != jednostka)
                {
                    if (Relacja(jdnwrg.Value, jednostka) == E_Relacja.Wrog && jdnwrg.Value.hp > 0)
                    {
                        if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(jednostka.kolor)].mgla_wojny[jdnwrg.Value.PozycjaP.X, jdnwrg.Value.PozycjaP.Y] == 2)
                        {
                            if (Vector2.Distance(jednostka.pozycja, jdnwrg.Value.pozycja) <= (jednostka.zasieg_broni))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Sprawdza czy wroga jest w okolicy do jednostki uzywajac zasiegu broni.
        /// </summary>
        public int WrogZZasiegu(C_Unit jednostka)
        {
            // Same as WrogWZasiegu, but returns the matching enemy's key, or -1.
            foreach (KeyValuePair<int, C_Unit> jdnwrg in jednostki)
            {
                if (jdnwrg.Value != jednostka)
                {
                    if (Relacja(jdnwrg.Value, jednostka) == E_Relacja.Wrog && jdnwrg.Value.hp > 0)
                    {
                        if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(jednostka.kolor)].mgla_wojny[jdnwrg.Value.PozycjaP.X, jdnwrg.Value.PozycjaP.Y] == 2)
                        {
                            if (Vector2.Distance(jednostka.pozycja, jdnwrg.Value.pozycja) <= (jednostka.zasieg_broni))
                                return jdnwrg.Key;
                        }
                    }
                }
            }
            return -1;
        }
        public void NarysujJednostki(SpriteBatch spriteBatch)
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    // Walking listagraficzna instead of the dictionary makes units lower on the
                    // map, with a larger Y, draw later and so on top. Only units inside the camera
                    // view and on tiles visible to the local player (moj_indeks) are drawn, each
                    // with its shadow before its body.
                    foreach (int jednostkaid in listagraficzna)
                    {
                        if (C_Potyczka.PobierzPotyczke().kamera.CzyDoRysowania(jednostki[jednostkaid].PozycjaP))
                        {
                            if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[jednostki[jednostkaid].PozycjaP.X, jednostki[jednostkaid].PozycjaP.Y] == 2)
                            {
                                jednostki[jednostkaid].NarysujCienie(spriteBatch, 0, 0);
                                jednostki[jednostkaid].Narysuj(spriteBatch);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only units whose tile row equals the camera row plus wiersz are drawn; with camera Y 10
        /// and wiersz 3 that is row 13. warstwa 0 draws shadows with the given angle and strength,
        /// 1 draws bodies, and any other value draws nothing.
        /// </summary>
        public void NarysujJednostkiWiersza(SpriteBatch spriteBatch, int wiersz, int warstwa, int kat = 0, int nasycenie = 0)
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (int jednostkaid in listagraficzna)
                    {
                        if (C_Potyczka.PobierzPotyczke().kamera.CzyDoRysowania(jednostki[jednostkaid].PozycjaP))
                        {
                            if (jednostki[jednostkaid].PozycjaP.Y == C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz)
                            {
                                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[jednostki[jednostkaid].PozycjaP.X, jednostki[jednostkaid].PozycjaP.Y] == 2)
                                {
                                    if (warstwa == 0)
                                        jednostki[jednostkaid].NarysujCienie(spriteBatch, kat, nasycenie);
                                    if (warstwa == 1)
                                        jednostki[jednostkaid].Narysuj(spriteBatch);
                                }
                            }
                        }
                    }
                }
            }
        }
        public void NarysujJednostkiPowietrzne(SpriteBatch spriteBatch)
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    // Unlike the ground passes, there is no camera or fog filter here; every unit
                    // is asked to draw its air layer in draw order.
                    foreach (int jednostkaid in listagraficzna)
                    {
                        jednostki[jednostkaid].NarysujPowietrzne(spriteBatch);
                    }
                }
            }
        }
        public void NarysujHpJednostek(SpriteBatch spriteBatch)
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    // Every unit is asked to draw its health, in draw order, with no camera or fog
                    // filter here.
                    foreach (int jednostkaid in listagraficzna)
                    {
                        jednostki[jednostkaid].NarysujHp(spriteBatch);
                    }
                }
            }
        }
        public void ObslugaWielowatkowa()
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    // The per-unit work runs on pool threads while this thread holds both locks,
                    // which are not available to the workers. A unit's ObslugaWielowatkowa
                    // therefore must not call a method here that locks, or the worker waits on a
                    // lock that Parallel.ForEach is still holding.
                    System.Threading.Tasks.Parallel.ForEach(jednostki, item =>
                        {
                            item.Value.ObslugaWielowatkowa();
                        }
                    );
                }
            }
        }
        /// <summary>
        /// Flagged units are destroyed before new ones are added, and both happen before any unit's
        /// Obsluga. That way no update runs on a removed unit, and every unit in the dictionary has
        /// an id.
        /// </summary>
        public void Obsluga()
        {
            UsunJednostki();
            StworzJednostki();

            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jednostka in jednostki)
                    {
                        jednostka.Value.Obsluga();
                    }
                }
            }

            interwal--;
            if (interwal == 0)
            {
                // A pass that swapped anything returns 1, so the next sort comes in 10 ticks. A
                // pass with no swaps returns 4, which waits 40 ticks.
                interwal = 10 * UszeregujObiektyGraficzne();
            }
        }
        int UszeregujObiektyGraficzne()
        {
            int ruchy = 4;
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    // The number of bubble passes is the integer square root of the count, halved,
                    // with a minimum of 1. For 100 units that is 10 / 2 = 5 passes; for 3 units it
                    // is 1 / 2 = 0, raised to 1. The list is therefore only partly sorted per call
                    // and settles over repeated calls.
                    int ileIter = (int)Math.Sqrt(this.listagraficzna.Count)/2;
                    if (ileIter <= 0)
                        ileIter = 1;
                    for (int c = 0; c < ileIter; c++)
                    {
                        for (int i = 0; i < this.listagraficzna.Count - 1; i++)
                        {
                            // The comparison uses the pixel Y of pozycja, not the tile row, so
                            // units on the same row are still ordered.
                            if (this.jednostki[this.listagraficzna[i]].pozycja.Y > this.jednostki[this.listagraficzna[i + 1]].pozycja.Y)
                            {
                                int zmienna = this.listagraficzna[i];
                                this.listagraficzna[i] = this.listagraficzna[i + 1];
                                this.listagraficzna[i + 1] = zmienna;
                                ruchy = 1;
                            }
                        }
                    }
                }
            }
            return ruchy;
        }

        /// <summary>
        /// Matches a unit's PozycjaPoint() against the tile. With a colour given, any unit of that
        /// colour matches, including background elements. With -1, any owner matches but ElementTla
        /// units are skipped. Returns -1 when nothing matches.
        /// </summary>
        public int ZwrocIndeksJednostkiNaPozycji(Point pozycja, int kolor = -1)
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jdnwrg in jednostki)
                    {
                        if (jdnwrg.Value.PozycjaPoint() == pozycja)
                        {
                            if (kolor != -1)
                            {
                                if (jdnwrg.Value.kolor == kolor)
                                    return jdnwrg.Key;
                            }
                            else
                            {
                                if (jdnwrg.Value.typ != E_TypJednostki.ElementTla)
                                    return jdnwrg.Key;
                            }
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Same matching as ZwrocIndeksJednostkiNaPozycji, returning the unit itself or null.
        /// </summary>
        public C_Unit ZwrocJednostkeNaPozycji(Point pozycja, int kolor = -1)
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jdnwrg in jednostki)
                    {
                        if (jdnwrg.Value.PozycjaPoint() == pozycja)
                        {
                            if (kolor != -1)
                            {
                                if (jdnwrg.Value.kolor == kolor)
                                    return jdnwrg.Value;
                            }
                            else
                            {
                                if (jdnwrg.Value.typ != E_TypJednostki.ElementTla)
                                    return jdnwrg.Value;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// obszar na ekranie w tym zwraca tylko rzeczy na ekranie.
        /// </summary>
        public int[] ZwrocIndeksJednostkiWObszarze(Rectangle obszar, int kolor = -1)
        {
            // The screen rectangle is shifted by the camera into world pixels. With the camera at
            // (320,160) and an area of (10,20,50,40), units with X in 330..380 and Y in 180..220
            // are taken, edges included. Only tiles visible to the local player count, and the
            // colour filter works as in ZwrocIndeksJednostkiNaPozycji.
            List<int> indeksy = new List<int>();
            Rectangle obszar_p = new Rectangle(Convert.ToInt32(C_Potyczka.PobierzPotyczke().kamera.PozycjaV().X) + obszar.X, Convert.ToInt32(C_Potyczka.PobierzPotyczke().kamera.PozycjaV().Y) + obszar.Y, obszar.Width, obszar.Height);
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> jdnwrg in jednostki)
                    {
                        if (jdnwrg.Value.pozycja.X >= obszar_p.X && jdnwrg.Value.pozycja.Y >= obszar_p.Y && jdnwrg.Value.pozycja.X <= obszar_p.X + obszar_p.Width && jdnwrg.Value.pozycja.Y <= obszar_p.Y + obszar_p.Height)
                        {
                            if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[jdnwrg.Value.PozycjaP.X, jdnwrg.Value.PozycjaP.Y] == 2)
                            {
                                if (kolor != -1)
                                {
                                    if (jdnwrg.Value.kolor == kolor)
                                        indeksy.Add(jdnwrg.Key);
                                }
                                else
                                {
                                    if (jdnwrg.Value.typ != E_TypJednostki.ElementTla)
                                        indeksy.Add(jdnwrg.Key);
                                }
                            }
                        }
                    }
                }
            }
            return indeksy.ToArray();
        }
        public void ZaznaczJednostke(int indeks, bool wroga = false)
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    // An id that is missing or already removed is ignored without error.
                    if (jednostki.ContainsKey(indeks))
                    {
                        jednostki[indeks].ZaznaczJednostke(wroga);
                    }
                }
            }
        }
        public void OdznaczJednostke(int indeks)
        {
            lock (jednostki)
            {
                lock (listagraficzna)
                {
                    if (jednostki.ContainsKey(indeks))
                    {
                        // Only clears the flag; the unit's own selection method is not called.
                        jednostki[indeks].zaznaczona = false;
                    }
                }
            }
        }
    }
}
