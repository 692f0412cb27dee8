/*
 * Moves a grid-based game unit tile by tile, turns it through 16 facing values, and makes it fight
 * other units. Orders from Idz, R_Move or Atak only record a target and raise odswierz_trase.
 * ObslugaWielowatkowa then runs the breadth-first route search and target acquisition. After that,
 * the per-tick ObslugaPoruszania and ObslugaWalki follow the route and shoot. They share state
 * through cel, trasa, the siatka distance grid, the czekaj and pauza counters, and the occupancy
 * flags of the map tiles. Pixel positions are 32 per tile with tile centres at tile*32+16, and
 * most decisions are taken only while the unit sits exactly on a centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
    /// <summary>
    /// Unit that walks over the map grid, turning in steps of 2 through facings 0 (up), 2, 4
    /// (right), 6, 8 (down), 10, 12 (left) and 14, and engages the enemy stored in wrog, where -1
    /// means no enemy.
    /// </summary>
    class P_Jednostka : C_Unit
    {
        /// <summary>
        /// While true, route search, combat preparation, OdsunSie and Idz all do nothing, and
        /// Zahamuj keeps the current route.
        /// </summary>
        protected bool wychodzi;

        // stan - wartość określa co jest aktualnie renderowane
        //  0 - stoi
        //  1 - jedzie
        //  2 - zmienia obrot
        //  3 - strzela
        protected int stan;

        /// <summary>
        /// Facing 0..15; movement code reads only even values, and stary_obrot keeps the facing
        /// from before the last turn started by ObrocDo.
        /// </summary>
        protected int obrot, stary_obrot;

        // klatka i klatka max - odpowiada za wyświetlane podczas jazdy
        protected int klatka, klatka_max, klatka_int, klatka_int_max;

        /// <summary>
        /// czekaj counts ticks of turning or reloading and is decremented only in
        /// ObslugaPoruszania; while it is above zero, combat, route search and movement all return
        /// early.
        /// </summary>
        protected int czekaj,interwal_obrotu;

        /// <summary>
        /// Pixels moved per tick along each axis, scaled by about 1/√2 on diagonals in Jedz.
        /// </summary>
        protected double predkosc_ruchu;

        /// <summary>
        /// cel is the tile actually being routed to and may be replaced by a nearer reachable or
        /// free tile, while cel_wskazany keeps the ordered tile so each retry starts from it again;
        /// (-1,-1) in cel means no movement target.
        /// </summary>
        protected Point cel, cel_wskazany;
        /// <summary>
        /// Route stored in reverse: the first entry is the destination and the last entry is the
        /// next tile to step onto.
        /// </summary>
        protected List<Point> trasa;
        /// <summary>
        /// Set by orders, blocked moves and the periodic re-plan, and cleared when a route is built
        /// or after the retry limit.
        /// </summary>
        protected bool odswierz_trase;

        /// <summary>
        /// Search grid sized to the map: -1 is a free unvisited tile, -2 a blocked tile, and values
        /// from 0 upward are step counts from the unit's tile.
        /// </summary>
        protected int[,] siatka;

        /// <summary>
        /// pauza is a tick delay before the next route or move attempt, and pauza_proba counts
        /// consecutive failed attempts; the movement and routing code share this counter.
        /// </summary>
        private int pauza, pauza_proba;
        /// <summary>
        /// Ticks spent moving toward the current target, capped at 450, when a fresh route search
        /// is forced.
        /// </summary>
        private int ponowne_szukanie;

        /// <summary>
        /// Cycles 0..29 in ObslugaWalki; PreObslugaWalki runs only while it is 0.
        /// </summary>
        private int interwal_bojowy;

        public P_Jednostka(Point pozycja_jednostki, int wlasciciel) : base(pozycja_jednostki)
        {
            // The grid must match the map size, because every search indexes it with map
            // coordinates.
            siatka = new int[C_Potyczka.PobierzPotyczke().mapa.wymiar.X, C_Potyczka.PobierzPotyczke().mapa.wymiar.Y];
            obrot = 0;
            // (-1,-1) marks "no movement target", which ObslugaPoruszania and PreObslugaWalki test
            // for.
            cel = new Point(-1, -1);
            trasa = new List<Point>();
            odswierz_trase = false;
            czekaj = 0;


            kolor = wlasciciel;
            typ = E_TypJednostki.Jednostka;

            interwal_obrotu = 10;
            predkosc_ruchu = 1;


            pauza = 0;
            pauza_proba = 0;

            wychodzi = false;
            ponowne_szukanie = 0;

            interwal_bojowy = 0;
        }

        /// <summary>
        /// Empty here; the state changes used throughout this class therefore take effect only
        /// through an override.
        /// </summary>
        public virtual void UstawStan(int nowy_stan) { }

        /// <summary>
        /// Advances the animation: klatka moves one frame every klatka_int_max calls and wraps from
        /// klatka_max back to 0, so frames run 0..klatka_max inclusive.
        /// </summary>
        protected virtual void PrzeliczKlatki()
        {
            klatka_int++;
            if (klatka_int == klatka_int_max)
            {
                klatka_int = 0;
                klatka++;
                if (klatka > klatka_max)
                {
                    klatka = 0;
                }
            }
        }

        /// <summary>
        /// Drops the target and route together, so ObslugaPoruszania stops doing anything until a
        /// new order arrives.
        /// </summary>
        public void Zatrzymaj()
        {
            cel.X = -1;
            cel.Y = -1;
            trasa.Clear();
            UstawStan(E_StannyJednostki.Stan);
        }

        /// <summary>
        /// Only clears the route; the target stays, so the next tile-centre check in
        /// ObslugaPoruszania sees an empty route and calls Zatrzymaj.
        /// </summary>
        public virtual void Zahamuj()
        {
            if(!wychodzi)
                trasa.Clear();
        }

        public override void R_Stop()
        {
            Zahamuj();
            WydajRozkaz();
        }

        /// <summary>
        /// True when any of the 8 in-bounds neighbours of (x,y) already carries a step count other
        /// than i, meaning it was labelled in an earlier pass of WyznaczTrase.
        /// </summary>
        protected bool WSasiedztwieTrasy(int x, int y, int i, Point wymiary_mapy)
        {
            if (x >= 0 && x < wymiary_mapy.X && y - 1 >= 0 && y - 1 < wymiary_mapy.Y && siatka[x, y - 1] >= 0 && siatka[x, y - 1] != i)
            {
                return true;
            }
            else if (x >= 0 && x < wymiary_mapy.X && y + 1 >= 0 && y + 1 < wymiary_mapy.Y && siatka[x, y + 1] >= 0 && siatka[x, y + 1] != i)
            {
                return true;
            }
            else if (x - 1 >= 0 && x - 1 < wymiary_mapy.X && y >= 0 && y < wymiary_mapy.Y && siatka[x - 1, y] >= 0 && siatka[x - 1, y] != i)
            {
                return true;
            }
            else if (x + 1 >= 0 && x + 1 < wymiary_mapy.X && y >= 0 && y < wymiary_mapy.Y && siatka[x + 1, y] >= 0 && siatka[x + 1, y] != i)
            {
                return true;
            }
            else if (x - 1 >= 0 && x - 1 < wymiary_mapy.X && y - 1 >= 0 && y - 1 < wymiary_mapy.Y && siatka[x - 1, y - 1] >= 0 && siatka[x - 1, y - 1] != i)
            {
                return true;
            }
            else if (x + 1 >= 0 && x + 1 < wymiary_mapy.X && y - 1 >= 0 && y - 1 < wymiary_mapy.Y && siatka[x + 1, y - 1] >= 0 && siatka[x + 1, y - 1] != i)
            {
                return true;
            }
            else if (x + 1 >= 0 && x + 1 < wymiary_mapy.X && y + 1 >= 0 && y + 1 < wymiary_mapy.Y && siatka[x + 1, y + 1] >= 0 && siatka[x + 1, y + 1] != i)
            {
                return true;
            }
            else if (x - 1 >= 0 && x - 1 < wymiary_mapy.X && y + 1 >= 0 && y + 1 < wymiary_mapy.Y && siatka[x - 1, y + 1] >= 0 && siatka[x - 1, y + 1] != i)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Backtracking helper for WyznaczDroge: returns the first neighbour whose step count
        /// equals i, checking left, right, up and down before the diagonals, and returns (0,0) if
        /// none matches.
        /// </summary>
        protected Point ZnajdzSasiada(int x, int y, int i, Point wymiary_mapy)
        {
            if (x - 1 >= 0 && x - 1 < wymiary_mapy.X && y >= 0 && y < wymiary_mapy.Y && siatka[x - 1, y] == i)
            {
                return new Point(x - 1, y);
            }
            if (x + 1 >= 0 && x + 1 < wymiary_mapy.X && y >= 0 && y < wymiary_mapy.Y && siatka[x + 1, y] == i)
            {
                return new Point(x + 1, y);
            }
            else if (x >= 0 && x < wymiary_mapy.X && y - 1 >= 0 && y - 1 < wymiary_mapy.Y && siatka[x, y - 1] == i)
            {
                return new Point(x, y - 1);
            }
            else if (x >= 0 && x < wymiary_mapy.X && y + 1 >= 0 && y + 1 < wymiary_mapy.Y && siatka[x, y + 1] == i)
            {
                return new Point(x, y + 1);
            }
            else if (x - 1 >= 0 && x - 1 < wymiary_mapy.X && y - 1 >= 0 && y - 1 < wymiary_mapy.Y && siatka[x - 1, y - 1] == i)
            {
                return new Point(x - 1, y - 1);
            }
            else if (x - 1 >= 0 && x - 1 < wymiary_mapy.X && y + 1 >= 0 && y + 1 < wymiary_mapy.Y && siatka[x - 1, y + 1] == i)
            {
                return new Point(x - 1, y + 1);
            }
            else if (x + 1 >= 0 && x + 1 < wymiary_mapy.X && y + 1 >= 0 && y + 1 < wymiary_mapy.Y && siatka[x + 1, y + 1] == i)
            {
                return new Point(x + 1, y + 1);
            }
            else if (x + 1 >= 0 && x + 1 < wymiary_mapy.X && y - 1 >= 0 && y - 1 < wymiary_mapy.Y && siatka[x + 1, y - 1] == i)
            {
                return new Point(x + 1, y - 1);
            }
            return new Point();
        }

        /// <summary>
        /// Ends the turning and attack animations on the last tick of their final frame, and
        /// removes the unit when the death animation reaches that same point.
        /// </summary>
        protected void PrzeliczStan()
        {
            if (stan == E_StannyJednostki.Obracanie &&
                klatka == klatka_max &&
                klatka_int == klatka_int_max - 1)
            {
                UstawStan(E_StannyJednostki.Stan);
            }
            if (stan == E_StannyJednostki.Atak &&
                klatka == klatka_max &&
                klatka_int == klatka_int_max - 1)
            {
                UstawStan(E_StannyJednostki.Stan);
            }

            if (stan == E_StannyJednostki.Umieranie &&
                          klatka == klatka_max &&
                          klatka_int == klatka_int_max - 1)
            {
                UsunMnie();
            }
        }

        /// <summary>
        /// Turns one step (2 facing units) per call and only while standing; a full turn repeats
        /// over several calls, because each step sets czekaj and the turning state.
        /// </summary>
        public void ObrocDo(int ostateczny_kierunek)
        {
            int ile_obrotow_w_prawo = 0;
            int ile_obrotow_w_lewo = 0;
            if (stan == E_StannyJednostki.Stan)
            {
                stary_obrot = obrot;
                if (obrot != ostateczny_kierunek)
                {
                    int i = obrot;
                    // Walking 16 steps around the circle hits the target exactly once, so j
                    // records the steps needed minus one; the left loop does the same in the other
                    // direction.
                    for (int j = 0; j < 16; j++)
                    {
                        i++;
                        if (i > 15)
                        {
                            i = 0;
                        }
                        if (i == ostateczny_kierunek)
                        {
                            ile_obrotow_w_prawo = j;
                        }
                    }
                    i = obrot;
                    for (int j = 0; j < 16; j++)
                    {
                        i--;
                        if (i < 0)
                        {
                            i = 15;
                        }
                        if (i == ostateczny_kierunek)
                        {
                            ile_obrotow_w_lewo = j;
                        }
                    }
                    // Example: from 0 to 4, right gives 3 and left 11, so the facing becomes 2;
                    // from 0 to 8 both give 7, and a tie turns left to 14.
                    if (ile_obrotow_w_prawo < ile_obrotow_w_lewo)
                    {
                        obrot += 2;
                        if (obrot > 15)
                            obrot = 0;
                        czekaj = interwal_obrotu;
                        UstawStan(E_StannyJednostki.Obracanie);
                        return;
                    }
                    else
                    {
                        obrot -= 2;
                        if (obrot < 0)
                            obrot = 14;
                    }
                    czekaj = interwal_obrotu;
                    UstawStan(E_StannyJednostki.Obracanie);
                }
            }
        }

        /// <summary>
        /// Steps aside to a free neighbouring tile, but only when standing on a tile centre and
        /// idle; Idz is called muted so no order is issued.
        /// </summary>
        public void OdsunSie()
        {
            if(!wychodzi && (pozycja.X - 16) % 32 == 0 && (pozycja.Y - 16) % 32 == 0)
            {
                if (stan == E_StannyJednostki.Stan)
                {
                    Point wolne = WyznaczNajblizszeWolnePoleObokMnie(1);
                    if (wolne.X != -1 && wolne.Y != -1)
                        Idz(wolne, true);
                }
            }
        }

        // kiedy jednostka została zaatakowana
        public override void ZostalaZaatakowana(bool pierwotna = false)
        {
            // Called with pierwotna true for the unit that was hit. Allies it flags run this again
            // from ObslugaWalki with pierwotna false, so the alert spreads one hop only.
            if(agresywna && wrog == -1 && C_Potyczka.PobierzPotyczke().jednostki.WrogWOkolicy(this))
                wrog = C_Potyczka.PobierzPotyczke().jednostki.WrogZOkolicy(this);
            if (pierwotna)
            {
                List<int> sojusznicy = C_Potyczka.PobierzPotyczke().jednostki.SojusznicyObok(this);
                lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                {
                    foreach (int indeks in sojusznicy)
                    {
                        // Only allies that can fight, are aggressive and have no enemy yet get
                        // alerted, so engaged units keep their targets.
                        if (C_Potyczka.PobierzPotyczke().jednostki.jednostki[indeks].bojowa == true &&
                                        C_Potyczka.PobierzPotyczke().jednostki.jednostki[indeks].agresywna == true &&
                                        C_Potyczka.PobierzPotyczke().jednostki.jednostki[indeks].wrog == -1)
                            C_Potyczka.PobierzPotyczke().jednostki.jednostki[indeks].zaatakowana = true;
                    }
                }
            }
            // Cleared every time, so one hit triggers one handling pass.
            zaatakowana = false;
        }

        /// <summary>
        /// przygotowuje wszelkie potrzebne runde operacje do walki
        /// </summary>
        private void PreObslugaWalki()
        {
            // Skipped while turning or reloading, like the rest of the combat code.
            if (czekaj > 0)
                return;
            // An enemy key that is gone from the unit collection means the enemy was removed; the
            // unit forgets it and drops its route.
            if (wrog != -1 && !C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(wrog))
            {
                wrog = -1;
                Zahamuj();
            }
            // Aggressive units pick an enemy in range at any time; the following check lets
            // non-aggressive units do so only when they have no movement target.
            if(agresywna && wrog == -1 && C_Potyczka.PobierzPotyczke().jednostki.WrogWZasiegu(this))
                wrog = C_Potyczka.PobierzPotyczke().jednostki.WrogZZasiegu(this);
            // gdy nie ma celu ruchu i napotka przeciwnika w zasięgu
            if(wrog == -1 && cel == new Point(-1,-1) && C_Potyczka.PobierzPotyczke().jednostki.WrogWZasiegu(this))
                wrog = C_Potyczka.PobierzPotyczke().jednostki.WrogZZasiegu(this);            
        }

        /// <summary>
        /// Runs once per tick. It approaches an enemy that is out of weapon range, or whose tile
        /// does not hold 2 in the owner's mgla_wojny grid. Otherwise, on a tile centre, it turns
        /// one step toward the enemy or fires.
        /// </summary>
        protected void ObslugaWalki()
        {
            double odleglosc = 0;
            // Counted before the czekaj check so the 30-tick cycle for PreObslugaWalki keeps
            // running during reloads.
            interwal_bojowy++;
            if (interwal_bojowy == 30)
                interwal_bojowy = 0;
            if (czekaj > 0)
                return;
            if (wrog != -1 && !C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(wrog))
            {
                wrog = -1;
                Zahamuj();
            }
            // Set by an ally's ZostalaZaatakowana(true).
            if (zaatakowana)
                ZostalaZaatakowana();
            if (wrog != -1)
            {
                lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                {
                    odleglosc = Vector2.Distance(pozycja, C_Potyczka.PobierzPotyczke().jednostki.jednostki[wrog].pozycja);
                }
                // Weapon range is compared in pixels, while the visibility grid is indexed with
                // the enemy's tile.
                if (odleglosc > zasieg_broni || C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(kolor)].mgla_wojny[C_Potyczka.PobierzPotyczke().jednostki.jednostki[wrog].PozycjaP.X, C_Potyczka.PobierzPotyczke().jednostki.jednostki[wrog].PozycjaP.Y] != 2)
                {
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                    {
                        if (stan == E_StannyJednostki.Stan)
                        {
                            Podejdz(C_Potyczka.PobierzPotyczke().jednostki.jednostki[wrog].PozycjaP, true);
                        }
                    }
                }
                else if ((pozycja.X - 16) % 32 == 0 && (pozycja.Y - 16) % 32 == 0)
                {
                    UstawStan(E_StannyJednostki.Stan);
                    int kierunek;
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                    {
                        kierunek = KatPozycjiNaObrot(PozycjaP, C_Potyczka.PobierzPotyczke().jednostki.jednostki[wrog].PozycjaP);
                    }
                    // Each tick makes one turn step until the facing matches, and only then fires.
                    if (obrot != kierunek)
                    {
                        lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                        {
                            ObrocDo(KatPozycjiNaObrot(PozycjaP, C_Potyczka.PobierzPotyczke().jednostki.jednostki[wrog].PozycjaP));
                        }
                    }
                    else
                    {
                        Strzelaj();
                        // The reload delay reuses czekaj, so ObslugaPoruszania counts it down and
                        // movement also waits until it ends.
                        czekaj = przeladowanie;
                    }
                }
            }
        }

        /// <summary>
        /// Enters the attack animation only from standing; PrzeliczStan returns the unit to
        /// standing when that animation ends.
        /// </summary>
        private void Strzelaj()
        {
            if (stan == E_StannyJednostki.Stan)
            {
                UstawStan(E_StannyJednostki.Atak);
            }
        }

        /// <summary>
        /// Maps the direction from punkt1 toward punkt2 to an even facing. kat2 is the angle from
        /// straight up (0 to π), and the sign of kat1 tells whether punkt2 lies left.
        /// </summary>
        protected int KatPozycjiNaObrot(Point punkt1, Point punkt2)
        {
            double dx = punkt1.X - punkt2.X;
            double dy = punkt1.Y - punkt2.Y;
            // Example: from (5,5) to (6,4), dx=-1 and dy=1, so kat2≈0.785 falls in the 0.46..1.11
            // band and kat1<0 gives 2 (up-right).
            double hipotenuza = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            double kat1 = Math.Asin(dx / hipotenuza);
            double kat2 = Math.Acos(dy / hipotenuza);
            if (kat2 >= 0 && kat2 <= 0.46)
                return 0;
            if (kat2 >= 0.46 && kat2 <= 1.11)
            {
                if (kat1 > 0)
                    return 14;
                return 2;
            }
            if (kat2 >= 1.11 && kat2 <= 2.03)
            {
                if (kat1 > 0)
                    return 12;
                return 4;
            }
            if (kat2 >= 2.03 && kat2 <= 2.68)
            {
                if (kat1 > 0)
                    return 10;
                return 6;
            }
            if (kat2 >= 2.68 && kat2 <= 3.15)
                return 8;
            // Identical points make both ratios NaN, no band matches, and the result falls through
            // to 0.
            return 0;
        }


        /// <summary>
        /// Runs the costly work: route search, skipped while attacking or dying, and target
        /// acquisition, only on tick 0 of the 30-tick combat cycle.
        /// </summary>
        public override void ObslugaWielowatkowa()
        {
            if(!wychodzi && stan != E_StannyJednostki.Atak && stan != E_StannyJednostki.Umieranie)
                ObslugaWytyczaniaTras();
            if (!wychodzi && stan != E_StannyJednostki.Umieranie && (interwal_bojowy == 0))
                PreObslugaWalki();
        }

        /// watek wyszukuje trasy do celu, gdy inny watek przestal znajdowac znaczy ze nie da sie
        /// dotrzec do celu
        private void ObslugaWytyczaniaTras()
        {
            // Waits out turning or reloading, then any retry pause set below or by a blocked move.
            if (czekaj > 0)
                return;
            if (pauza > 0)
               return;
            if (odswierz_trase)
            {
                // Each attempt starts again from the ordered tile, because earlier attempts may
                // have overwritten cel.
                cel = cel_wskazany;
                // An occupied destination is first swapped for a free tile found on rings up to 9
                // tiles around it.
                if (C_Potyczka.PobierzPotyczke().mapa.pola[cel.X, cel.Y].Wolne() == false)
                {
                    if (WyznaczNajblizszeWolnePole())
                    {
                        if (WyznaczTrase2())
                        {
                            WyznaczDroge();
                            odswierz_trase = false;
                            ponowne_szukanie = 0;
                        }
                        else
                        {
                            Zahamuj();
                        }
                    }
                    else
                    {
                        Zahamuj();
                    }
                }
                else if (WyznaczTrase2())
                {
                    WyznaczDroge();
                    odswierz_trase = false;
                    ponowne_szukanie = 0;
                }
                else
                {
                    Zahamuj();
                }
                // On failure the search retries 7 times with a 60-tick pause, counted down in
                // ObslugaPoruszania, then gives up by clearing the flag.
                if (odswierz_trase)
                {
                    if (pauza_proba < 7)
                    {
                        pauza_proba++;
                        pauza = 60;
                    }
                    else
                    {
                        pauza_proba = 0;
                        odswierz_trase = false;
                        ponowne_szukanie = 0;
                    }
                }
                else
                {
                    pauza_proba = 0;
                }
            }
        }

        /// <summary>
        /// Runs once per tick: it counts down czekaj and pauza. At a tile centre it steps onto the
        /// next route tile, turning first if needed; between centres it keeps sliding.
        /// </summary>
        protected void ObslugaPoruszania()
        {
            if (czekaj > 0)
            {
                czekaj--;
                return;
            }

            if(pauza >0)
            {
                pauza--;
                return;
            }
            if (cel.X != -1 && cel.Y != -1)
            {
                // After 450 ticks with a target a re-plan is forced, which copes with tiles that
                // were blocked or freed since the route was built.
                if (ponowne_szukanie < 450)
                    ponowne_szukanie++;
                else
                    odswierz_trase = true;

                // Decisions happen only at exact tile centres, which Jedz guarantees by snapping
                // onto them.
                if ((pozycja.X - 16) % 32 == 0 && (pozycja.Y - 16) % 32 == 0)
                {
                    // An empty route at a centre means the destination was reached or the route
                    // was dropped by Zahamuj.
                    if (trasa.Count == 0)
                    {
                        Zatrzymaj();
                        return;
                    }
                    int kierunek = OkreslKierunek(PozycjaPoint(), trasa.Last());
                    if (obrot == kierunek)
                    {
                        // The new tile follows from the facing; diagonal facings change both
                        // coordinates.
                        Point pozycja_nowa = new Point(PozycjaP.X,PozycjaP.Y);
                        if (obrot == 14 || obrot == 0 || obrot == 2)
                            pozycja_nowa.Y--;
                        if (obrot == 2 || obrot == 4 || obrot == 6)
                            pozycja_nowa.X++;
                        if (obrot == 6 || obrot == 8 || obrot == 10)
                            pozycja_nowa.Y++;
                        if (obrot == 10 || obrot == 12 || obrot == 14)
                            pozycja_nowa.X--;

                        if(C_Potyczka.PobierzPotyczke().mapa.pola[pozycja_nowa.X, pozycja_nowa.Y].Wolne())
                        {
                            // The tile is claimed the moment the move starts, before the pixel
                            // slide, so other units treat it as occupied at once.
                            C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X, PozycjaP.Y].zajete = false;
                            PozycjaP.X = pozycja_nowa.X;
                            PozycjaP.Y = pozycja_nowa.Y;
                            C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X, PozycjaP.Y].zajete = true;
                        
                            Jedz();
                            UstawStan(E_StannyJednostki.Chodzenie);
                            pauza_proba = 0;
                            // Removes the step just taken, so the next Last() is the following
                            // tile.
                            trasa.Remove(trasa.Last());
                        } else
                        {
                            UstawStan(E_StannyJednostki.Stan);
                            // When blocked, the unit waits 15 ticks up to 3 times, then asks for a
                            // new route.
                            if (pauza_proba < 3)
                            {
                                pauza_proba++;
                                pauza = 15;
                            }
                            else
                            {
                                odswierz_trase = true;
                            }
                        }
                    }
                    else
                    {
                        // Not yet facing the next tile: it turns one step and tries again after
                        // czekaj runs out.
                        UstawStan(E_StannyJednostki.Stan);
                        ObrocDo(kierunek);
                    }
                }
                else
                {
                    // Between centres it keeps sliding toward the tile already claimed in
                    // PozycjaP.
                    Jedz();
                }
            }
        }

        /// <summary>
        /// Targets an enemy by its key in the unit collection and starts walking toward it only
        /// when it is beyond weapon range in pixels.
        /// </summary>
        public override void Atak(int indeks_wroga)
        {
            Zahamuj();
            wrog = indeks_wroga;
            WydajRozkaz();
            double odleglosc;
            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
            {
                odleglosc = Vector2.Distance(pozycja, C_Potyczka.PobierzPotyczke().jednostki.jednostki[wrog].pozycja);
            }
            if(odleglosc > zasieg_broni)
            {
                lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                {
                    Podejdz(C_Potyczka.PobierzPotyczke().jednostki.jednostki[wrog].PozycjaP, true);
                }
            }
        }

        /// <summary>
        /// Only records the order; the route is built later by ObslugaWytyczaniaTras. Orders are
        /// ignored in states other than the four listed, and also while wychodzi is set.
        /// </summary>
        public override void Idz(Point punkt_docelowy, bool wyciszony = false)
        {
            if (wychodzi == false)
            {
                if (stan == E_StannyJednostki.Stan || stan == E_StannyJednostki.Chodzenie || stan == E_StannyJednostki.Obracanie || stan == E_StannyJednostki.Atak)
                {
                    odswierz_trase = true;
                    cel = punkt_docelowy;
                    cel_wskazany = cel;
                    // A move order cancels any enemy target.
                    wrog = -1;
                    if (!wyciszony)
                        WydajRozkaz();
                }
            }
        }

        public override void R_Move(Point punkt_docelowy, bool wyciszony = false)
        {
            Idz(punkt_docelowy, wyciszony);
        }

        /// <summary>
        /// Moves like Idz but keeps the current enemy, which Idz would otherwise clear.
        /// </summary>
        private void Podejdz(Point punkt_docelowy, bool wyciszony = false)
        {
            int trzymaj = wrog;
            Idz(punkt_docelowy, wyciszony);
            wrog = trzymaj;
        }

        /// <summary>
        /// Rebuilds trasa from the step counts left in siatka by WyznaczTrase2, walking from cel
        /// down to step 1. The list ends up with cel first and excludes the unit's own tile.
        /// </summary>
        protected void WyznaczDroge()
        {
            int x = cel.X;
            int y = cel.Y;
            int i = siatka[cel.X, cel.Y];
            Point wymiary_mapy = C_Potyczka.PobierzPotyczke().mapa.wymiar;
            trasa.Clear();
            // Example: from (5,5) to cel (7,5), where siatka[7,5]=2, this adds (7,5), then its
            // left neighbour (6,5) labelled 1, and stops, so Last() is (6,5).
            for (int j = 0; j < siatka[cel.X, cel.Y]; j++)
            {
                trasa.Add(new Point(x, y));
                if(PozycjaPoint().X == x && PozycjaPoint().Y == y)
                    return;
                i--;
                Point nowy = ZnajdzSasiada(x, y, i, wymiary_mapy);
                x = nowy.X;
                y = nowy.Y;
            }
        }

        /// <summary>
        /// Breadth-first search over 8 neighbours that labels siatka with step counts from the
        /// unit's tile. It returns true with cel unchanged once cel is taken from the frontier.
        /// </summary>
        protected bool WyznaczTrase2()
        {
            List<Point> sprawdzane = new List<Point>();
            List<Point> nastepne = new List<Point>();
            int i, j, x, y;
            Point najblizsze = new Point(PozycjaP.X, PozycjaP.Y);
            Point wymiary_mapy = C_Potyczka.PobierzPotyczke().mapa.wymiar;
            // The unit's own tile is usually occupied and marked -2 here, so it is reset to 0 just
            // after.
            for (i = 0; i < wymiary_mapy.X; i++)
                for (j = 0; j < wymiary_mapy.Y; j++)
                    if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].Wolne())
                        siatka[i, j] = -1;
                    else
                        siatka[i, j] = -2;
            siatka[PozycjaPoint().X, PozycjaPoint().Y] = 0;
            sprawdzane.Add(new Point(PozycjaPoint().X, PozycjaPoint().Y));
            do
            {
                foreach (Point el in sprawdzane)
                {
                    if (el == cel)
                    {
                        return true;
                    }
                    x = el.X;
                    y = el.Y;
                    // Neighbours are taken in the order left, up, right, down, then the four
                    // diagonals; only unvisited free tiles (-1) are labelled.
                    if (x - 1 >= 0 && siatka[x - 1, y] == -1)
                    {
                        siatka[x - 1, y] = siatka[x, y] + 1;
                        nastepne.Add(new Point(x - 1, y));
                        // The reached tile with the smallest Euclidean distance to cel is kept,
                        // and the first one found wins ties; it becomes the substitute target if
                        // cel is never reached.
                        if (OdlegloscPunktow(cel, new Point(x - 1, y)) < OdlegloscPunktow(cel, najblizsze))
                        {
                            najblizsze = new Point(x - 1, y);
                        }
                    }
                    if (y - 1 >= 0 && siatka[x, y - 1] == -1)
                    {
                        siatka[x, y - 1] = siatka[x, y] + 1;
                        nastepne.Add(new Point(x, y - 1));
                        if (OdlegloscPunktow(cel, new Point(x, y - 1)) < OdlegloscPunktow(cel, najblizsze))
                        {
                            najblizsze = new Point(x, y - 1);
                        }
                    }
                    if (x + 1 < wymiary_mapy.X && siatka[x + 1, y] == -1)
                    {
                        siatka[x + 1, y] = siatka[x, y] + 1;
                        nastepne.Add(new Point(x + 1, y));
                        if (OdlegloscPunktow(cel, new Point(x + 1, y)) < OdlegloscPunktow(cel, najblizsze))
                        {
                            najblizsze = new Point(x + 1, y);
                        }
                    }
                    if (y + 1 < wymiary_mapy.Y && siatka[x, y + 1] == -1)
                    {
                        siatka[x, y + 1] = siatka[x, y] + 1;
                        nastepne.Add(new Point(x, y + 1));
                        if (OdlegloscPunktow(cel, new Point(x, y + 1)) < OdlegloscPunktow(cel, najblizsze))
                        {
                            najblizsze = new Point(x, y + 1);
                        }
                    }
                    if (x - 1 >= 0 && y - 1 >= 0 && siatka[x - 1, y - 1] == -1)
                    {
                        siatka[x - 1, y - 1] = siatka[x, y] + 1;
                        nastepne.Add(new Point(x - 1, y - 1));
                        if (OdlegloscPunktow(cel, new Point(x - 1, y - 1)) < OdlegloscPunktow(cel, najblizsze))
                        {
                            najblizsze = new Point(x - 1, y - 1);
                        }
                    }
                    if (x + 1 < wymiary_mapy.X && y + 1 < wymiary_mapy.Y && siatka[x + 1, y + 1] == -1)
                    {
                        siatka[x + 1, y + 1] = siatka[x, y] + 1;
                        nastepne.Add(new Point(x + 1, y + 1));
                        if (OdlegloscPunktow(cel, new Point(x + 1, y + 1)) < OdlegloscPunktow(cel, najblizsze))
                        {
                            najblizsze = new Point(x + 1, y + 1);
                        }
                    }
                    if (x - 1 >= 0 && y + 1 < wymiary_mapy.Y && siatka[x - 1, y + 1] == -1)
                    {
                        siatka[x - 1, y + 1] = siatka[x, y] + 1;
                        nastepne.Add(new Point(x - 1, y + 1));
                        if (OdlegloscPunktow(cel, new Point(x - 1, y + 1)) < OdlegloscPunktow(cel, najblizsze))
                        {
                            najblizsze = new Point(x - 1, y + 1);
                        }
                    }
                    if (x + 1 < wymiary_mapy.X && y - 1 >= 0 && siatka[x + 1, y - 1] == -1)
                    {
                        siatka[x + 1, y - 1] = siatka[x, y] + 1;
                        nastepne.Add(new Point(x + 1, y - 1));
                        if (OdlegloscPunktow(cel, new Point(x + 1, y - 1)) < OdlegloscPunktow(cel, najblizsze))
                        {
                            najblizsze = new Point(x + 1, y - 1);
                        }
                    }

                }
                sprawdzane.Clear();
                sprawdzane.AddRange(nastepne);
                nastepne.Clear();
            } while (sprawdzane.Count > 0);
            // najblizsze still being the unit's own tile means no reached tile came closer to cel than the
            // unit, so there is no route.
            if (najblizsze == this.PozycjaP)
                return false;
            // Retargets to the closest reachable tile so WyznaczDroge can build a partial route
            // toward it.
            cel = najblizsze;
            return true;
        }

        protected double OdlegloscPunktow(Point punkt1, Point punkt2)
        {
            double wynik = 0;
            wynik = Math.Sqrt(Math.Pow(punkt1.X - punkt2.X, 2) + Math.Pow(punkt1.Y - punkt2.Y, 2));
            return wynik;
        }

        /// <summary>
        /// Ring-by-ring variant of the search. Pass i labels free tiles within i of the unit that
        /// touch a tile labelled in an earlier pass. It returns false whenever cel is not labelled,
        /// even after moving cel to the closest labelled tile.
        /// </summary>
        protected bool WyznaczTrase()
        {
            Point najblizsze = new Point(-1, -1);
            Point wymiary_mapy = C_Potyczka.PobierzPotyczke().mapa.wymiar;
            bool daje_sie = false;
            for (int i = 0; i < wymiary_mapy.X; i++)
                for (int j = 0; j < wymiary_mapy.Y; j++)
                    if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].Wolne())
                        siatka[i, j] = -1;
                    else
                        siatka[i, j] = -2;
            siatka[PozycjaPoint().X, PozycjaPoint().Y] = 0;
            for (int i = 1; i < 200; i++)
            {
                daje_sie = false;
                for(int j=PozycjaPoint().X-i;j<=PozycjaPoint().X+i;j++)
                    for (int k = PozycjaPoint().Y - i; k <= PozycjaPoint().Y + i; k++)
                    {
                        // WSasiedztwieTrasy ignores tiles labelled in the current pass, so labels
                        // spread by at most one ring per pass.
                        if (j >= 0 && j < wymiary_mapy.X && k >= 0 && k < wymiary_mapy.Y && siatka[j, k] == -1 && WSasiedztwieTrasy(j, k, i, wymiary_mapy))
                        {
                            siatka[j, k] = i;
                            // (-1,-1) means nothing has been labelled yet; if that never changes,
                            // cel becomes (-1,-1).
                            if ((najblizsze.X == -1 && najblizsze.Y == -1))
                            {
                                najblizsze.X = j;
                                najblizsze.Y = k;
                            }
                            else if(Math.Sqrt(Math.Pow(j - cel.X, 2) + Math.Pow(k - cel.Y, 2)) < Math.Sqrt(Math.Pow(najblizsze.X - cel.X, 2) + Math.Pow(najblizsze.Y - cel.Y, 2)))
                            {
                                najblizsze.X = j;
                                najblizsze.Y = k;
                            }
                            daje_sie = true;
                            if (j == cel.X && k == cel.Y)
                            {
                                return true;
                            }
                        }
                    }
                // A pass that labels nothing means the reachable area is exhausted.
                if(!daje_sie)
                {
                    cel = najblizsze;
                    return false;
                }
            }
            cel = najblizsze;
            return false;
        }

        /// <summary>
        /// szuka najbliższego wolnego pola do celu wskazanego
        /// </summary>
        private bool WyznaczNajblizszeWolnePole(int odleglosc=9)
        {
            Point wymiary_mapy = C_Potyczka.PobierzPotyczke().mapa.wymiar;
            for (int z = 1; z <= odleglosc; z++)
            {
                // Scans square rings of radius z around cel, column by column and top to bottom,
                // so the first free border tile in that order wins, not the nearest one.
                for (int i = cel.X - z; i <= cel.X + z; i++)
                {
                    for (int j = cel.Y - z; j <= cel.Y + z; j++)
                    {
                        // The unit's own tile is never picked, even when it is on the ring.
                        if (i != PozycjaP.X || j != PozycjaP.Y)
                            if (i >= 0 && i < wymiary_mapy.X && j >= 0 && j < wymiary_mapy.Y)
                                if (i == cel.X - z || i == cel.X + z || j == cel.Y - z || j == cel.Y + z)
                                    if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].Wolne())
                                    {
                                        cel = new Point(i, j);
                                        return true;
                                    }
                    }
                }
            }
            // No free tile within the radius: cel becomes (-1,-1) and the caller brakes; the next
            // retry restores cel from cel_wskazany.
            cel = new Point(-1, -1);
            return false;
        }

        /// <summary>
        /// szuka wszystkie rzeczy naokolo
        /// </summary>
        private Point WyznaczNajblizszeWolnePoleObokMnie(int odleglosc = 9)
        {
            // Overwrites siatka with plain free and blocked marks, discarding step counts from the
            // last route search.
            Point wymiary_mapy = C_Potyczka.PobierzPotyczke().mapa.wymiar;
            for (int i = 0; i < wymiary_mapy.X; i++)
                for (int j = 0; j < wymiary_mapy.Y; j++)
                    if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].Wolne())
                        siatka[i, j] = -1;
                    else
                        siatka[i, j] = -2;
            
                // Same ring scan as WyznaczNajblizszeWolnePole but centred on the unit; OdsunSie
                // uses radius 1, which covers only the 8 neighbours.
                for (int z = 1; z <= odleglosc; z++)
                {
                    for (int i = PozycjaP.X - z; i <= PozycjaP.X + z; i++)
                    {
                        for (int j = PozycjaP.Y - z; j <= PozycjaP.Y + z; j++)
                        {
                            if (i != PozycjaP.X || j != PozycjaP.Y)
                                if (i >= 0 && i < wymiary_mapy.X && j >= 0 && j < wymiary_mapy.Y)
                                    if (i == PozycjaP.X - z || i == PozycjaP.X + z || j == PozycjaP.Y - z || j == PozycjaP.Y + z)
                                        if (siatka[i, j] == -1)
                                        {
                                            return new Point(i, j);
                                        }
                        }
                    }
                }
            return new Point(-1, -1);
        }

		/// <summary>
		/// Slides the pixel position toward the centre of the tile in PozycjaP along the current
		/// facing. Diagonal facings move each axis by about predkosc_ruchu/√2, so the step length
		/// stays about predkosc_ruchu.
		/// </summary>
		protected void Jedz()
		{
			if (obrot == 0)
			{
				// Within one step of the centre the position snaps onto it, so the modulo-32
				// centre tests see an exact hit. Example: moving up to tile Y=4 at speed 1, when
				// pozycja.Y reaches 145 the gap is 1 and Y is set to 144.
				if (Math.Abs((PozycjaP.Y * 32) - (pozycja.Y - 16)) <= predkosc_ruchu)
				{
					pozycja.Y = (PozycjaP.Y * 32) + 16;
				}
				else
				{
					pozycja.Y -= (float)predkosc_ruchu;
				}
			}
			if (obrot == 14 || obrot == 2)
			{
				if (Math.Abs((PozycjaP.Y * 32) - (pozycja.Y - 16)) <= predkosc_ruchu * 0.70710656)
				{
					pozycja.Y = (PozycjaP.Y * 32) + 16;
				}
				else
				{
					pozycja.Y -= (float)(predkosc_ruchu * 0.70710656);
				}
			}
			if (obrot == 8)
			{
				if (Math.Abs((PozycjaP.Y * 32) - (pozycja.Y - 16)) <= predkosc_ruchu)
				{
					pozycja.Y = (PozycjaP.Y * 32) + 16;
				}
				else
				{
					pozycja.Y += (float)predkosc_ruchu;
				}
			}
			if (obrot == 6 || obrot == 10)
			{
				if (Math.Abs((PozycjaP.Y * 32) - (pozycja.Y - 16)) <= predkosc_ruchu * 0.70710656)
				{
					pozycja.Y = (PozycjaP.Y * 32) + 16;
				}
				else
				{
					pozycja.Y += (float)(predkosc_ruchu * 0.70710656);
				}
			}
			if (obrot == 12)
			{
				if (Math.Abs((PozycjaP.X * 32) - (pozycja.X - 16)) <= predkosc_ruchu)
				{
					pozycja.X = (PozycjaP.X * 32) + 16;
				}
				else
				{
					pozycja.X -= (float)predkosc_ruchu;
				}
			}
			if (obrot == 10 || obrot == 14)
			{
				if (Math.Abs((PozycjaP.X * 32) - (pozycja.X - 16)) <= predkosc_ruchu * 0.70710656)
				{
					pozycja.X = (PozycjaP.X * 32) + 16;
				}
				else
				{
					pozycja.X -= (float)(predkosc_ruchu * 0.70710656);
				}
			}
			if (obrot == 4)
			{
				if (Math.Abs((PozycjaP.X * 32) - (pozycja.X - 16)) <= predkosc_ruchu)
				{
					pozycja.X = (PozycjaP.X * 32) + 16;
				}
				else
				{
					pozycja.X += (float)predkosc_ruchu;
				}
			}
			if (obrot == 2 || obrot == 6)
			{
				if (Math.Abs((PozycjaP.X * 32) - (pozycja.X - 16)) <= predkosc_ruchu * 0.70710656)
				{
					pozycja.X = (PozycjaP.X * 32) + 16;
				}
				else
				{
					pozycja.X += (float)(predkosc_ruchu * 0.70710656);
				}
			}
		}

        /// <summary>
        /// Picks the facing from the signs of the coordinate differences only, so any target tile
        /// maps to one of 8 even facings; equal points give 8.
        /// </summary>
        protected int OkreslKierunek(Point poczatek, Point koniec)
        {
            if (koniec.X == poczatek.X)
            {
                if (koniec.Y < poczatek.Y)
                    return 0;
                else
                    return 8;
            }
            if (koniec.Y == poczatek.Y)
            {
                if (koniec.X < poczatek.X)
                    return 12;
                else
                    return 4;
            }
            if (koniec.Y < poczatek.Y)
            {
                if (koniec.X < poczatek.X)
                    return 14;
                else
                    return 2;
            }
            if (koniec.Y > poczatek.Y)
            {
                if (koniec.X < poczatek.X)
                    return 10;
                else
                    return 6;
            }
            return -1;
        }
    }
}
