/*
 * Holds the single running match and drives it. Obsluga does the passive per-frame work on every
 * call and, while turns are queued, runs one simulation turn of map, units and projectiles that
 * also advances the in-game clock. Wystartuj builds the players and their starting units from the
 * server screen's controls. The clock feeds the sun angle and the night filter that
 * NarysujPotyczke uses while drawing the layers in a fixed order. Other classes reach the shared
 * state through PobierzPotyczke, so Reset swaps every component at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Media;

namespace DC2
{
    class C_Potyczka
    {

        public C_Mapa mapa;
        public C_PanelGry panelgry;
        public C_DzwiekiGry dzwiekigry;
        public C_Gracz [] gracze;
        public bool [] graja;
        public C_Kamera kamera;

        /// <summary>
        /// Counts the simulation turns still owed. Obsluga runs one per call and refreshes every
        /// playing player's fog of war when the count reaches zero.
        /// </summary>
        private int tury_do_wykonania;
        public int moj_indeks;

        public C_Jednostki jednostki;
        public C_Pociski pociski;

        public C_ObslugaRozkazow obslugarozkazow;
        public C_Interakcja interakcja;

        /// <summary>
        /// PobierzPotyczke creates this lazily and Reset replaces it, so references held across a
        /// reset keep pointing at the old match.
        /// </summary>
        public static C_Potyczka instance;

        public int dzien;
        public int godzina;
        private int minuta;
        private bool przewin;    

        public static C_Potyczka PobierzPotyczke()
        {
            if (instance == null)
                instance = new C_Potyczka();

            return instance;
        }

        public C_Potyczka()
        {
            gracze = new C_Gracz[8];
            graja = new bool [8];

            mapa = new C_Mapa();
            panelgry = new C_PanelGry();
            kamera = new C_Kamera();
            dzwiekigry = new C_DzwiekiGry();

            jednostki = new C_Jednostki();
            pociski = new C_Pociski();

            interakcja = new C_Interakcja();
            obslugarozkazow = new C_ObslugaRozkazow();

            // A new match owes 22 turns, so it simulates for 22 calls of Obsluga and then stops
            // until more turns are queued.
            tury_do_wykonania = 22;

            dzien = 0;
            godzina = 0;
            minuta = 0;
            przewin = false;
        }

        public void Reset()
        {
            // This replaces the singleton rather than clearing fields, so the object it is called
            // on stays the old match.
            instance = new C_Potyczka();
        }

        public void Obsluga()
        {
            // Passive work runs on every call, even when no turns are queued.
            ObslugaBierna();

            if (tury_do_wykonania > 0)
            {
                ObslugaAktywna();
                tury_do_wykonania--;
                if (tury_do_wykonania == 0)
                {
                    for (int i = 0; i < 8; i++)
                        if (graja[i]) gracze[i].Odswierz_Mgle_Wojny();
                }
            }

            // PrzewinPotyczke sets this flag. All remaining turns then run within this call, and
            // clearing the flag releases the waiting caller.
            if (przewin)
            {
                while(tury_do_wykonania>0)
                {
                    ObslugaAktywna();
                    tury_do_wykonania--;
                    if (tury_do_wykonania == 0)
                    {
                        for (int i = 0; i < 8; i++)
                            if (graja[i]) gracze[i].Odswierz_Mgle_Wojny();
                    }
                }
                przewin = false;
            }
        }

        /// <summary>
        /// Blocks the calling thread. The first loop waits out any rewind already pending, then the
        /// method waits until Obsluga has run the queued turns and cleared przewin. If called on
        /// the thread that runs Obsluga, it never returns.
        /// </summary>
        public void PrzewinPotyczke()
        {
            while (przewin) System.Threading.Thread.Sleep(10);
            przewin = true;
            while (przewin) System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Queues 12 simulation turns to run over the next frames.
        /// </summary>
        public void AktywujPotyczke()
        {
            tury_do_wykonania = 12;
        }

        private void ObslugaBierna()
        {
            // Each step is timed on its own and reported to the debug log under its own label.
            System.Diagnostics.Stopwatch stoper = new System.Diagnostics.Stopwatch();

            stoper.Restart();
            panelgry.Odswierz();
            Game1.PobierzGame().debuging.Pomiar("panelgry.odswiez -", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            kamera.Poruszanie();
            Game1.PobierzGame().debuging.Pomiar("kamera.poruszanie", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            interakcja.Obsluga();            
            Game1.PobierzGame().debuging.Pomiar("interakcja.obsluga -", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            // Clearing the sound record here lets each unique sound play once per call of Obsluga.
            dzwiekigry.Obsluga();
            Game1.PobierzGame().debuging.Pomiar("dzwiekigry.obsluga", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            for (int i = 0; i < 8; i++)
                if (graja[i]) gracze[i].Odswierz();
            Game1.PobierzGame().debuging.Pomiar("gracze - odswiez", stoper.ElapsedMilliseconds.ToString());
        }

        private void ObslugaAktywna()
        {
            System.Diagnostics.Stopwatch stoper = new System.Diagnostics.Stopwatch();

            stoper.Restart();
            mapa.Obsluga();
            Game1.PobierzGame().debuging.Pomiar("mapa.obsluga", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            jednostki.ObslugaWielowatkowa();
            Game1.PobierzGame().debuging.Pomiar("jednostki.ObslugaWielowatkowa", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            jednostki.Obsluga();
            Game1.PobierzGame().debuging.Pomiar("jednostki.Obsluga", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            pociski.Obsluga();
            Game1.PobierzGame().debuging.Pomiar("pociski.Obslug", stoper.ElapsedMilliseconds.ToString());
            // 600 turns make an hour and hours 0 to 35 make a day, so a day is 21,600 turns. For
            // example, minuta 599 at godzina 35 rolls to minuta 0, godzina 0 of the next dzien.
            minuta++;
            if (minuta >= 600)
            {
                godzina++;
                if (godzina > 35)
                {
                    godzina = 0;
                    dzien++;
                }
                minuta = 0;
            }
        }

        public void Wystartuj()
        {
            C_Muzyka.PobierzMuzyke().ZmienRodzaj(1);

            // The map loads first because the spawning below reads mapa.startowiska.
            mapa.ZaladujMape(((C_Mapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("mapy")).Aktualna_mapa());

            for (int i = 0; i < 8; i++)
            {
                // A visible slot means a seated player. Its nick, colour, flag and start location
                // come from that slot's controls, and the location control counts from 1.
                if (!((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i.ToString())).ukryta)
                {
                    graja[i] = true;
                    gracze[i] = new C_Gracz(i, ((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + i.ToString())).napis, 0, ((C_Kolory)Game1.PobierzGame().menu.Ekran("server").Kontrolka("kolory" + i.ToString())).kolor, ((C_Flagi)Game1.PobierzGame().menu.Ekran("server").Kontrolka("flagi" + i.ToString())).flaga, ((C_Location)Game1.PobierzGame().menu.Ekran("server").Kontrolka("startowisko" + i.ToString())).lokacja - 1);
                }
                else
                {
                    // Empty seats still get a C_Gracz, so every index from 0 to 7 is non-null.
                    gracze[i] = new C_Gracz(i);
                    graja[i] = false;
                }
            }

            moj_indeks = C_Siec.PobierzSiec().klient.moj_indeks;
                       

            // Each playing player gets a J_SlupBazy at the start point and a J_DropShip 5 rows
            // below it carrying a J_Exploiter, two J_Troopers and a J_Commander. A second
            // J_DropShip one column left and one row down carries a J_ExoCenter.
            for (int i = 0; i < 8; i++)
                if (graja[i])
                {
                    jednostki.DodajJednostke(new J_SlupBazy(new Point(mapa.startowiska[gracze[i].startowisko].X, mapa.startowiska[gracze[i].startowisko].Y)));
                    List<C_Unit> l = new List<C_Unit>();
                    l.Add(new J_Exploiter(Point.Zero, gracze[i].kolor));
                    l.Add(new J_Trooper(Point.Zero, gracze[i].kolor));
                    l.Add(new J_Trooper(Point.Zero, gracze[i].kolor));
                    l.Add(new J_Commander(Point.Zero, gracze[i].kolor));
                    jednostki.DodajJednostke(new J_DropShip(new Point(mapa.startowiska[gracze[i].startowisko].X, mapa.startowiska[gracze[i].startowisko].Y + 5), gracze[i].kolor, l));
                    l = new List<C_Unit>();
                    l.Add(new J_ExoCenter(Point.Zero, gracze[i].kolor));
                    jednostki.DodajJednostke(new J_DropShip(new Point(mapa.startowiska[gracze[i].startowisko].X-1, mapa.startowiska[gracze[i].startowisko].Y + 1), gracze[i].kolor, l));
                }

            // The camera starts on the local player's start location, using the index taken from
            // the network client.
            kamera.Ustaw(mapa.startowiska[gracze[moj_indeks].startowisko]);
            Game1.PobierzGame().menu.ZmienEkran("potyczka", true);
            Game1.PobierzGame().stan_gry = E_StanGry.Potyczka;
        }

        public int KolorGraczaNaIndeks(int kolor_gracza)
        {
            for (int i = 0; i < 8; i++)
                if (graja[i] && gracze[i].kolor == kolor_gracza) return i;
            // Returns 7 when no playing player has that colour.
            return 7;
        }

        /// <summary>
        /// Draws on the calling thread, since the graphics device accepts draws only from the
        /// thread that runs Game.Draw.
        /// </summary>
        public void NarysujPotyczke(SpriteBatch spriteBatch)
        {
            WatekNarysujPotyczke(spriteBatch);
        }

        /// <summary>
        /// Draw order decides overlap: ground, map objects, the row-by-row middle layer, air units,
        /// projectiles, then the night filter. Fog, HP bars and the interface come after the
        /// filter, so they are not darkened.
        /// </summary>
        void WatekNarysujPotyczke(SpriteBatch spriteBatch)
        {
            System.Diagnostics.Stopwatch stoper = new System.Diagnostics.Stopwatch();

            stoper.Restart();
            mapa.NarysujMape(spriteBatch, 0);
            Game1.PobierzGame().debuging.Pomiar("mapa.NarysujMape", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            mapa.NarysujObiekty(spriteBatch);
            Game1.PobierzGame().debuging.Pomiar("mapa.NarysujObiekty", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            NarysujSrodkowaWarstwe(spriteBatch);
            Game1.PobierzGame().debuging.Pomiar("NarysujSrodkowaWarstwe", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            jednostki.NarysujJednostkiPowietrzne(spriteBatch);
            Game1.PobierzGame().debuging.Pomiar("jednostki.NarysujJednostkiPowietrzne", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            pociski.NarysujPociski(spriteBatch);
            Game1.PobierzGame().debuging.Pomiar("pociski.NarysujPociski", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            NarysujFiltrNocy(spriteBatch);
            Game1.PobierzGame().debuging.Pomiar("NarysujFiltrNocy", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();

            mapa.NarysujMgleWojny(spriteBatch);
            Game1.PobierzGame().debuging.Pomiar("NarysujMgleWojny", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            jednostki.NarysujHpJednostek(spriteBatch);
            Game1.PobierzGame().debuging.Pomiar("NarysujHpJednostek", stoper.ElapsedMilliseconds.ToString());
            stoper.Restart();
            interakcja.NarysujInterface(spriteBatch);
            Game1.PobierzGame().debuging.Pomiar("NarysujInterface", stoper.ElapsedMilliseconds.ToString());
        }

        /// <summary>
        /// Expects spriteBatch to be begun and leaves it begun with default settings. For each of
        /// the 26 rows, layer 0 of that row's units is drawn under a shear, then layer 1 and the
        /// map row are drawn normally, so later rows cover earlier ones.
        /// </summary>
        void NarysujSrodkowaWarstwe(SpriteBatch spriteBatch)
        {
            int slonce = KatSlonca();
            float nasycenie = NasycenieFiltraNocy();
            float k = 1.5f;
            for (int i = 0; i < 26; i++)
            {
                spriteBatch.End();
                // The matrix shifts X by Y * tan(sun angle), so layer 0 leans with the sun. At
                // angle 0 it is the identity.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, null, null, null, null, null, new Matrix(1f, 0.0f, 0.0f, 0.0f, (float)Math.Tan(MathHelper.ToRadians(KatSlonca())), 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f));
                // The last argument falls as the night filter rises. At godzina 0 it is 195 - 65 *
                // 1.5 = 97.5, cast to 97, and the full night value of 130 gives 0.
                jednostki.NarysujJednostkiWiersza(spriteBatch, i, 0, slonce, (int)(195 - nasycenie * k));
                spriteBatch.End();
                spriteBatch.Begin();
                jednostki.NarysujJednostkiWiersza(spriteBatch, i, 1, slonce, 0);
                mapa.NarysujMapeWiersz(spriteBatch, i);
            }
        }

        /// <summary>
        /// Returns the sun angle in degrees, from 46 at godzina 34 down to -46 at godzina 20,
        /// interpolated within each hour. For example, godzina 1 at minuta 300 gives 29 - (int)(0.5
        /// * 5) = 27. Hours 21 to 33 return 0.
        /// </summary>
        int KatSlonca()
        {
            if (godzina == 34) return 46 - (int)((minuta / 600f) * 6);
            if (godzina == 35) return 40 - (int)((minuta / 600f) * 6);
            if (godzina == 0) return 34 - (int)((minuta / 600f) * 5);
            if (godzina == 1) return 29 - (int)((minuta / 600f) * 5);
            if (godzina == 2) return 24 - (int)((minuta / 600f) * 4);
            if (godzina == 3) return 20 - (int)((minuta / 600f) * 4);
            if (godzina == 4) return 16 - (int)((minuta / 600f) * 4);
            if (godzina == 5) return 12 - (int)((minuta / 600f) * 3);
            if (godzina == 6) return 9 - (int)((minuta / 600f) * 3);
            if (godzina == 7) return 6 - (int)((minuta / 600f) * 3);
            if (godzina == 8) return 3 - (int)((minuta / 600f) * 3);
            if (godzina == 9) return 0 - (int)((minuta / 600f) * 3);
            if (godzina == 10) return -3 - (int)((minuta / 600f) * 3);
            if (godzina == 11) return -6 - (int)((minuta / 600f) * 3);
            if (godzina == 12) return -9 - (int)((minuta / 600f) * 3);
            if (godzina == 13) return -12 - (int)((minuta / 600f) * 4);
            if (godzina == 14) return -16 - (int)((minuta / 600f) * 4);
            if (godzina == 15) return -20 - (int)((minuta / 600f) * 4);
            if (godzina == 16) return -24 - (int)((minuta / 600f) * 5);
            if (godzina == 17) return -29 - (int)((minuta / 600f) * 5);
            if (godzina == 18) return -34 - (int)((minuta / 600f) * 6);
            if (godzina == 19) return -40 - (int)((minuta / 600f) * 6);
            if (godzina == 20) return -46;

            return 0;
        }

        /// <summary>
        /// Night filter strength is symmetric about midday. It is 0 for hours 3 to 15, steps
        /// through 15, 35, 65, 95 and 115 toward both ends, and is 130 for hours 21 to 33.
        /// </summary>
        int NasycenieFiltraNocy()
        {
            if (C_Potyczka.PobierzPotyczke().godzina == 34 || C_Potyczka.PobierzPotyczke().godzina == 20) return 115;
            if (C_Potyczka.PobierzPotyczke().godzina == 35 || C_Potyczka.PobierzPotyczke().godzina == 19) return 95;
            if (C_Potyczka.PobierzPotyczke().godzina == 0 || C_Potyczka.PobierzPotyczke().godzina == 18) return 65;
            if (C_Potyczka.PobierzPotyczke().godzina == 1 || C_Potyczka.PobierzPotyczke().godzina == 17) return 35;
            if (C_Potyczka.PobierzPotyczke().godzina == 2 || C_Potyczka.PobierzPotyczke().godzina == 16) return 15;
            if (C_Potyczka.PobierzPotyczke().godzina >= 3 && C_Potyczka.PobierzPotyczke().godzina <= 15) return 0;
            if (C_Potyczka.PobierzPotyczke().godzina >= 21 && C_Potyczka.PobierzPotyczke().godzina <= 33) return 130;
            return 0;
        }

        private void NarysujFiltrNocy(SpriteBatch spriteBatch)
        {
            int nasycenie = NasycenieFiltraNocy();
            // The colour scales the whole texture, so with nasycenie 0 it draws fully transparent
            // over the 1280x768 area.
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["filtr"], new Rectangle(0, 0, 1280, 768), new Color(nasycenie, nasycenie, nasycenie, nasycenie));
        }       

    }
}
