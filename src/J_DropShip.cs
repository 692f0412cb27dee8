/*
 * A transport unit that descends from height 600, sets its cargo units down on the map one at a
 * time, and climbs back until it removes itself. Obsluga runs once per tick: it makes the flame
 * flicker, counts down czekaj, steps the flight state machine only when czekaj is zero, and
 * replays the engine sound every 75 ticks. The states run in order: descend, unload, fly to a free
 * tile when the landing tile is occupied, then climb. Map tiles and the game's unit list are
 * reached through the C_Potyczka singleton, and each unloaded unit marks its tile occupied.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace DC2
{
    class J_DropShip : C_Unit
    {
        /// <summary>
        /// This is the caller's list itself, not a copy. Unloading removes entries from the front,
        /// so whoever passed it sees them disappear.
        /// </summary>
        public List<C_Unit> ladownia;
        int stan_lotu; // 0- w gorze; 1- ladowanie; 2- szukanie dogodnego pola; 3- odlot
        
        float wysokosc; // 0- na ziemii; 600- normalna wysokosc
        /// <summary>
        /// Countdown of ticks until plomienie is rerolled.
        /// </summary>
        int plonienie_int;
        /// <summary>
        /// Flame strength. Its alpha is 16 times this value, so after the first reroll, values 1 to
        /// 15 give an alpha from 16 to 240.
        /// </summary>
        int plomienie;
        /// <summary>
        /// One cell per map tile. WyznaczNajblizszeWolnePole refills it on every call with -1 for a
        /// free tile and -2 for an occupied one.
        /// </summary>
        protected int[,] siatka;

        Point cel; // pole, w ktorym powinny zostac wyladowane jednostki
        Vector2 cel2; // miejsce ladowania

        /// <summary>
        /// Ticks left before the state machine may run again. Each unloaded unit sets it to 30,
        /// which spaces the drops.
        /// </summary>
        int czekaj;
        /// <summary>
        /// Countdown to the next engine sound. Starting at 1 makes the sound play on the first
        /// tick.
        /// </summary>
        int huczenie_int;

        public J_DropShip(Point pozycja_jenostki, int kolor_gracza, List<C_Unit> ladunek)
            : base(pozycja_jenostki)
        {
            Ustaw(pozycja_jenostki, kolor_gracza, ladunek);
        }

        public J_DropShip(Point pozycja_jenostki, int kolor_gracza, List<C_Unit> ladunek, Vector2 modyfikator_pozycji)
            : base(pozycja_jenostki)
        {
            Ustaw(pozycja_jenostki, kolor_gracza, ladunek);
            // The offset is added after Ustaw, so PozycjaP and cel keep the tile that was passed
            // in while the drawn pixel position moves.
            this.pozycja += modyfikator_pozycji;
        }

        void Ustaw(Point pozycja_jenostki, int kolor_gracza, List<C_Unit> ladunek)
        {
            siatka = new int[C_Potyczka.PobierzPotyczke().mapa.wymiar.X, C_Potyczka.PobierzPotyczke().mapa.wymiar.Y];

            this.korekta_grafiki = new Vector2(-72, -166);
            // Sight range starts at 0 and is only raised by the height formula during descent.
            this.typ = E_TypJednostki.ElementTla;
            this.kolor = kolor_gracza;

            plomienie = 200;
            plonienie_int = 4;

            ladownia = ladunek;
            wysokosc = 600;
            stan_lotu = 0;
            // The free-tile search always centres on this starting tile, even after the craft has
            // moved to another one.
            cel = this.PozycjaP;
            cel2 = new Vector2(-1, -1);
            czekaj = 10;

            huczenie_int = 1;

            rodzaj = E_RodzajJednostki.DropShip;
            zasieg_widzenia_dzien = 0;
            zasieg_widzenia_noc = 0;
        }

        public void DodajDoLadowni(C_Unit nowa_jednostka)
        {
            ladownia.Add(nowa_jednostka);
        }

        public override void Obsluga()
        {
            Random losuj = new Random();

            // Rerolls every 4 ticks the first time and every 2 ticks after that. Random.Next(1,
            // 16) returns 1 to 15.
            plonienie_int--;
            if (plonienie_int == 0)
            {
                plomienie = losuj.Next(1, 16);
                plonienie_int = 2;
            }

            if (czekaj > 0)
            {
                czekaj--;
            }

            if (czekaj == 0)
            {
                this.ObslugaStanuLotu();
            }

            huczenie_int--;
            if (huczenie_int == 0)
            {
                C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("dropship//droplp", PozycjaP, 1f, true);
                huczenie_int = 75;
            }
        }

        void ObslugaStanuLotu()
        {
            // The states are separate ifs, not else-ifs, so a change can run the next state in the
            // same call. Landing moves to state 1 and unloads at once, and an empty hold moves to
            // state 3 and starts climbing at once.
            if (stan_lotu == 0)
            {
                // Integer division gives 0 at height 600, 2 at 300 and 4 on the ground.
                zasieg_widzenia_dzien = (600 - (int)wysokosc) / 125;
                zasieg_widzenia_noc = (600 - (int)wysokosc) / 125;

                if (wysokosc > 0)
                {
                    // The drop per tick is the sum of every threshold still exceeded, checked
                    // against the height as it falls. Above 300 that is 5.7 per tick, between 8
                    // and 16 about 0.8, and below 8 only 0.3, so the craft slows as it nears the
                    // ground.
                    if (wysokosc > 300)
                    {
                        wysokosc -= 1;
                    }
                    if (wysokosc > 150)
                    {
                        wysokosc -= 0.9f;
                    }
                    if (wysokosc > 75)
                    {
                        wysokosc -= 0.9f;
                    }
                    if (wysokosc > 32)
                    {
                        wysokosc -= 0.8f;
                    }
                    if (wysokosc > 24)
                    {
                        wysokosc -= 0.7f;
                    }
                    if (wysokosc > 16)
                    {
                        wysokosc -= 0.6f;
                    }
                    if (wysokosc > 8)
                    {
                        wysokosc -= 0.5f;
                    }
                    wysokosc -= 0.3f;
                }
                else
                {
                    // The last step can end slightly below zero, for example 0.2 minus 0.3 gives
                    // -0.1. The next call clamps it to 0 and starts unloading.
                    wysokosc = 0;
                    stan_lotu = 1;
                }
            }

            if (stan_lotu == 1) // ladowanie
            {
                if (ladownia.Count > 0)
                {
                    Wyladunek();
                    if (ladownia.Count == 0)
                    {
                        stan_lotu = 3;
                    }
                }
                else
                {
                    stan_lotu = 3;
                }
            }

            if (stan_lotu == 2) // szukanie dogodnego pola
            {
                // Moves one pixel per axis per tick, going diagonally until one axis lines up and
                // then straight.
                if (this.pozycja != cel2)
                {
                    if (pozycja.X < cel2.X)
                    {
                        pozycja.X += 1;
                    }
                    if (pozycja.X > cel2.X)
                    {
                        pozycja.X -= 1;
                    }
                    if (pozycja.Y < cel2.Y)
                    {
                        pozycja.Y += 1;
                    }
                    if (pozycja.Y > cel2.Y)
                    {
                        pozycja.Y -= 1;
                    }
                }
                else
                {
                    // Turns the tile's centre pixel back into its tile index. For example, cel2
                    // (176,80) gives tile (5,2).
                    PozycjaP.X = ((int)pozycja.X - 16) / 32;
                    PozycjaP.Y = ((int)pozycja.Y - 16) / 32;
                    stan_lotu = 1;
                }
            }

            if (stan_lotu == 3)
            {
                zasieg_widzenia_dzien = (600 - (int)wysokosc) / 125;
                zasieg_widzenia_noc = (600 - (int)wysokosc) / 125;

                // Mirror of the descent. Only 0.3 per tick is added until the height passes 8,
                // then more as each threshold is passed. Sight shrinks again as the height rises.
                if (wysokosc < 600) // wznoszenie sie
                {
                    if (wysokosc > 300)
                    {
                        wysokosc += 1;
                    }
                    if (wysokosc > 150)
                    {
                        wysokosc += 0.9f;
                    }
                    if (wysokosc > 75)
                    {
                        wysokosc += 0.9f;
                    }
                    if (wysokosc > 32)
                    {
                        wysokosc += 0.8f;
                    }
                    if (wysokosc > 24)
                    {
                        wysokosc += 0.7f;
                    }
                    if (wysokosc > 16)
                    {
                        wysokosc += 0.6f;
                    }
                    if (wysokosc > 8)
                    {
                        wysokosc += 0.5f;
                    }
                    wysokosc += 0.3f;
                }
                else
                {
                    UsunMnie();
                }
            }
        }

        void Wyladunek()
        {
            // A building is set down without checking whether the tile is free. A unit needs a
            // free tile.
            if (ladownia[0].typ == E_TypJednostki.Budynek) // wyladunek budynku
            {
                WyladujUnit();
            }
            else if (ladownia[0].typ == E_TypJednostki.Jednostka) // wyladunek jednostki
            {
                if (C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X, PozycjaP.Y].Wolne())
                {
                    WyladujUnit();
                }
                else
                {
                    // With no free tile within range the result is (-1,-1); the craft then stays
                    // over its tile and searches again after a pause.
                    cel2 = WyznaczNajblizszeWolnePole();
                    if (cel2.X < 0) czekaj = 30;
                    else stan_lotu = 2;
                }
            }
        }

        /// <summary>
        /// The cargo takes the craft's pixel and tile position. Marking the tile occupied makes the
        /// next cargo unit find it taken, which starts the search for another tile.
        /// </summary>
        void WyladujUnit()
        {
            ladownia[0].pozycja = this.pozycja;
            ladownia[0].PozycjaP = this.PozycjaP;
            C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(ladownia[0]);
            C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X, PozycjaP.Y].zajete = true;
            czekaj = 30;
            // Cargo is unloaded first-in first-out.
            ladownia.RemoveAt(0);
        }

        public override void NarysujPowietrzne(SpriteBatch spriteBatch)
        {
            // Transparent at height 600 and fully opaque at 345 or below. For example, height 500
            // gives an alpha of 100. The sprite is drawn higher by the current height and shifted
            // by the camera.
            int alpha = 600 - (int)wysokosc;
            if (alpha < 0) { alpha = 0; }
            if (alpha > 255) { alpha = 255; }

            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["drop//" + kolor.ToString() + "//drop"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(0f,wysokosc), new Color(alpha, alpha, alpha, alpha));
            // The flame keeps RGB at 255 and varies only its alpha, through plomienie.
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["drop//" + kolor.ToString() + "//drop_flame"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(0f, wysokosc), new Color(255, 255, 255, 16 * plomienie));
        }

        Vector2 WyznaczNajblizszeWolnePole() // spirala koloryzacja
        {
            Point wymiar = C_Potyczka.PobierzPotyczke().mapa.wymiar;
            for (int x = 0; x < wymiar.X; x++)
            {
                for (int y = 0; y < wymiar.Y; y++)
                {
                    if (C_Potyczka.PobierzPotyczke().mapa.pola[x, y].Wolne())
                    {
                        siatka[x, y] = -1;
                    }
                    else
                    {
                        siatka[x, y] = -2;
                    }
                }
            }

            // Scans square rings of radius 1 to 9 around cel and tests only cells on each ring's
            // edge. The first free edge cell, ordered by x and then by y, is returned as its
            // centre pixel. For example, with cel (5,5) the first ring covers (4,4) to (6,6), and
            // a free (4,4) returns (144,144). The tile cel itself and tiles outside radius 9 are
            // never chosen.
            for (int odleglosc = 1; odleglosc < 10; odleglosc++)
            {
                for (int x = cel.X - odleglosc; x <= cel.X + odleglosc; x++)
                {
                    if (x >= 0 && x < wymiar.X)
                    {
                        for (int y = cel.Y - odleglosc; y <= cel.Y + odleglosc; y++)
                        {
                            if (y >= 0 && y < wymiar.Y)
                            {
                                if (x == (cel.X - odleglosc) || x == (cel.X + odleglosc) || y == (cel.Y - odleglosc) || y == (cel.Y + odleglosc))
                                {
                                    if (siatka[x, y] != -2)
                                    {
                                        return new Vector2(x * 32 + 16, y * 32 + 16);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return new Vector2(-1, -1);
        }
    }
}
