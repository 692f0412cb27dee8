/*
 * Defines the Trooper unit: its fixed stats, its state-driven sprite animation, its shooting and
 * its entry walk onto its map cell. Ustaw fills the stats, and every state change goes through
 * UstawStan, which resets the frame counters and picks random animation variants and sounds.
 * Obsluga runs once per update and calls the combat, movement, firing, frame, state, entry-walk
 * and death steps in a fixed order; combat, movement and firing run only while wychodzi is false.
 * Narysuj and NarysujCienie read the same stan, obrot, stary_obrot, animacja and klatka fields to
 * build texture keys, so the textures those keys name must exist under both the spr and col
 * folders.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace DC2
{
    /// <summary>
    /// Infantry unit with 10000 hp, a six-shot magazyn and randomly chosen attack and death
    /// animation variants.
    /// </summary>
    class J_Trooper : P_Jednostka
    {
            /// <summary>
            /// Variant index of the current Atak animation (0 or 1) or Umieranie animation (0 to
            /// 5), chosen in UstawStan and inserted into the texture key.
            /// </summary>
            int animacja;

            /// <summary>
            /// Creates a unit that starts idle in the Stan state.
            /// </summary>
            public J_Trooper(Point pozycja_jenostki, int wlasciciel)
            : base(pozycja_jenostki, wlasciciel)
        {
            Ustaw(pozycja_jenostki, wlasciciel);
        }

      

        /// <summary>
        /// Creates a unit at the pixel position pozycja2_jednostki, facing 8 and walking, with
        /// wychodzi set so that Obsluga hands control to Wychodz until the unit reaches its grid
        /// cell.
        /// </summary>
        public J_Trooper(Point pozycja_jenostki, Vector2 pozycja2_jednostki, int wlasciciel)
            : base(pozycja_jenostki, wlasciciel)
        {
            Ustaw(pozycja_jenostki, wlasciciel);
            // Assigned after Ustaw, so the given pixel position replaces whatever position the
            // base constructor set.
            pozycja = pozycja2_jednostki;
            obrot = 8;
            // Chodzenie replaces the Stan state that Ustaw has just set.
            UstawStan(E_StannyJednostki.Chodzenie);
            wychodzi = true;
        }

        /// <summary>
        /// Stat setup shared by both constructors; the second constructor overrides position,
        /// facing and state after it.
        /// </summary>
        void Ustaw(Point pozycja_jenostki, int wlasciciel)
        {
            // Offset added to pozycja, before the camera position is subtracted, to get the
            // sprite's drawing position in both draw methods.
            korekta_grafiki = new Vector2(-160, -129);

            // UstawStan divides this by the turn frame count: 25 / (6 - 1) gives klatka_int_max 5
            // in the Obracanie state.
            interwal_obrotu = 25;
            predkosc_ruchu = 0.804688;

            // Runs before animacja and magazynek are assigned below; the Stan branch of UstawStan
            // reads neither.
            UstawStan(E_StannyJednostki.Stan);

            hp = 10000;
            hp_max = 10000;

            wzrost = 40;

            zasieg_widzenia_dzien = 8;
            zasieg_widzenia_noc = 4;

            rodzaj = E_RodzajJednostki.Trooper;
            pancerz = E_PancerzJednostki.Piechota;

            bojowa = true;

            zasieg_broni = 220;
            animacja = 0;

            przeladowanie = 100;

            // Refilled to magazynek_max each time the unit enters Atak, and Strzelanie spends one
            // per projectile, so one attack fires at most six.
            magazynek = 6;
            magazynek_max = 6;

        }

        /// <summary>
        /// Clears the zajete flag of the map cell at PozycjaP.
        /// </summary>
        public override void Destruktor()
        {
            C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X, PozycjaP.Y].zajete = false;
        }

        /// <summary>
        /// Exactly one branch runs for any stan. Default states use the key
        /// trsc_{stan}_{obrot}_{klatka}, Obracanie adds stary_obrot before obrot, Atak adds
        /// animacja after obrot, and Umieranie drops the facing. For example, Atak with obrot 3,
        /// animacja 1 and klatka 4 reads trsc_{stan}_3_1_4.
        /// </summary>
        public override void Narysuj(SpriteBatch spriteBatch)
        {

            if (stan != E_StannyJednostki.Obracanie && stan != E_StannyJednostki.Atak && stan != E_StannyJednostki.Umieranie)
            {
                // The plain sprite is drawn first and the col overlay is drawn on top of it,
                // tinted with the owner's colour from ZwrocKolor(kolor).
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));      
            }

            if (stan == E_StannyJednostki.Obracanie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));      
            }

            if (stan == E_StannyJednostki.Atak)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString()+"_"+obrot.ToString()+"_"+animacja.ToString()+"_"+klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));      
            }

            if (stan == E_StannyJednostki.Umieranie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString()+ "_" + animacja.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));      
            }

        }

        /// <summary>
        /// Draws the same textures as Narysuj in black, with alpha nasycenie, as a sheared shadow.
        /// Y stays at pozw.Y, and X moves left by tan(kat) times (pozw.Y plus the texture height).
        /// </summary>
        public override void NarysujCienie(SpriteBatch spriteBatch, int kat, int nasycenie)
        {
            // Screen position is computed once and reused by every branch.
            Vector2 pozw = pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV();
            
            if (stan != E_StannyJednostki.Obracanie && stan != E_StannyJednostki.Atak && stan != E_StannyJednostki.Umieranie)
            {
                // Worked example: kat 45 gives tan about 1, so with pozw.Y 100 and a 60-pixel-tall
                // texture the shadow is drawn at pozw.X - 160. A negative kat moves it right
                // instead.
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], new Vector2(pozw.X-(float)Math.Tan(MathHelper.ToRadians(kat))*(pozw.Y + C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()].Height),pozw.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], new Vector2(pozw.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozw.Y + C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()].Height), pozw.Y), new Color(0, 0, 0, nasycenie));      
            }

            if (stan == E_StannyJednostki.Obracanie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], new Vector2(pozw.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozw.Y + C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()].Height), pozw.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], new Vector2(pozw.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozw.Y + C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()].Height), pozw.Y), new Color(0, 0, 0, nasycenie));      
            }

            if (stan == E_StannyJednostki.Atak)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], new Vector2(pozw.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozw.Y + C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()].Height), pozw.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], new Vector2(pozw.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozw.Y + C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()].Height), pozw.Y), new Color(0, 0, 0, nasycenie));      
            }

            if (stan == E_StannyJednostki.Umieranie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], new Vector2(pozw.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozw.Y + C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()].Height), pozw.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], new Vector2(pozw.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozw.Y + C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()].Height), pozw.Y), new Color(0, 0, 0, nasycenie));      
            }

        }


        /// <summary>
        /// Resets the animation counters for the requested state and, for Atak and Umieranie, picks
        /// a variant and plays one of four sounds. A value matching no branch leaves stan unchanged
        /// but still applies the frame clamp at the end.
        /// </summary>
        public override void UstawStan(int nowy_stan)
        {

            // Once dying, the unit ignores all later state requests, so death cannot be
            // interrupted.
            if (stan == E_StannyJednostki.Umieranie)
                return;

            Random rng = new Random();

            if (nowy_stan == E_StannyJednostki.Stan)
            {
                klatka_int = 0;
                klatka_int_max = 5;
                stan = E_StannyJednostki.Stan;
                // Stan has a single frame, 0; the clamp at the end resets a higher klatka left
                // over from the previous state.
                klatka_max = 0;
            }

            if (nowy_stan == E_StannyJednostki.Chodzenie)
            {
                klatka_int = 0;
                klatka_int_max = 4;
                stan = E_StannyJednostki.Chodzenie;
                // Chodzenie keeps the current klatka unless it is above 7, so a switch from a
                // state with more frames restarts at 0.
                klatka_max = 7;
            }

            if (nowy_stan == E_StannyJednostki.Obracanie)
            {
                klatka_int = 0;
                stan = E_StannyJednostki.Obracanie;
                // Turn frames start at 1, not 0.
                klatka = 1;
                klatka_max = 6;

                // Integer division spreads interwal_obrotu over the five steps from frame 1 to
                // frame 6: 25 / 5 = 5.
                klatka_int_max = interwal_obrotu / (klatka_max-1);
            }

            if (nowy_stan == E_StannyJednostki.Atak)
            {
                klatka_int = 0;
                klatka_int_max = 5;
                stan = E_StannyJednostki.Atak;
                klatka = 0;

                // Random.Next excludes its upper bound, so this gives 0 or 1.
                animacja = rng.Next(0, 2);

                klatka_max = 8;

                // The magazine is refilled on every entry into Atak, not when a reload finishes.
                magazynek = magazynek_max;

                // Values 0 to 3 each select one of the four shot sounds below; exactly one branch
                // runs.
                int losuj = rng.Next(0, 4);

                if (losuj == 0)
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp1wea", this.PozycjaP);

                if (losuj == 1)
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp2wea", this.PozycjaP);

                if (losuj == 2)
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp1weau", this.PozycjaP);

                if (losuj == 3)
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp2weau", this.PozycjaP);


            }

            if (nowy_stan == E_StannyJednostki.Umieranie)
            {
                klatka_int = 0;
                stan = E_StannyJednostki.Umieranie;
                klatka = 0;
                // One of six death animations, 0 to 5.
                animacja = rng.Next(0, 6);
                klatka_max = 15;
                klatka_int_max = 4;

                // Selects one of four death sounds, as in the Atak branch.
                int losuj = rng.Next(0, 4);

                if (losuj == 0)
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea", this.PozycjaP);

                if (losuj == 1)
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea1", this.PozycjaP);

                if (losuj == 2)
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea2", this.PozycjaP);

                if (losuj == 3)
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea3", this.PozycjaP);

            }

            // Keeps klatka inside the new state's range, for example frame 6 of Chodzenie falls to
            // 0 on entering Stan.
            if (klatka > klatka_max)
                klatka = 0;

        }

        /// <summary>
        /// Step order matters. Firing runs after movement, then frames advance and stan is updated,
        /// then the entry walk runs. The hp check comes last, so a unit killed earlier in the tick
        /// starts dying in the same tick.
        /// </summary>
        public override void Obsluga()
        {
            // Combat and firing run in every state except Umieranie, but movement also skips Atak
            // so the unit stands still while shooting.
            if (!wychodzi && stan!=E_StannyJednostki.Umieranie)
            {
                ObslugaWalki();
            }

            if (!wychodzi && stan != E_StannyJednostki.Atak && stan != E_StannyJednostki.Umieranie)
            {
                ObslugaPoruszania();
            }

            if (!wychodzi && stan != E_StannyJednostki.Umieranie)
            {
                Strzelanie();
            }

            PrzeliczKlatki();

            PrzeliczStan();

            if (wychodzi)
            {
                Wychodz();
            }

            if (hp <= 0)
            {
                // hp is clamped to 0, and UstawStan is called only once because later calls return
                // early while dying.
                hp = 0;
                if(stan!=E_StannyJednostki.Umieranie)
                    UstawStan(E_StannyJednostki.Umieranie);
            }
                
        }

        /// <summary>
        /// Fires projectiles during the Atak animation at a target that still exists.
        /// </summary>
        void Strzelanie()
        {
            if (wrog != -1)
            {
                // The unit dictionary is read under its own lock; a target id that is gone from it
                // is dropped by setting wrog to -1.
                lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                {
                    if (!C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(wrog))
                    {
                        wrog = -1;
                    }
                }
            }

            // A shot is allowed on frames 2 to 7 only at the tick when klatka_int is 0, and only
            // while rounds remain in magazynek.
            if (stan==E_StannyJednostki.Atak && wrog != -1 && klatka >= 2 && klatka <= 7 && klatka_int == 0 && magazynek>0)
                {
                    C_Potyczka.PobierzPotyczke().pociski.DodajPocisk(new A_Trooperowa(this));
                    magazynek--;
                }
        }

        /// <summary>
        /// Moves a newly placed unit onto its grid cell, with cells 32 pixels wide. It first counts
        /// down czekaj, then moves down toward the cell's row, turns to face 6, and walks
        /// diagonally until it reaches the cell centre.
        /// </summary>
        void Wychodz()
        {
            if (czekaj > 0)
            {
                czekaj--;
                return;
            }

            // The row's top edge is PozycjaP.Y * 32. Above it the unit drops 1.5 pixels per tick,
            // so it stops exactly on the edge only if the distance is a multiple of 1.5. Otherwise
            // it passes the edge and goes straight to the diagonal branch without turning.
            if (PozycjaP.Y * 32 - pozycja.Y > 0)
                pozycja.Y += 1.5f;
            else if (PozycjaP.Y * 32 - pozycja.Y == 0)
            {
                if (obrot != 6)
                {
                    UstawStan(E_StannyJednostki.Stan);
                    // The unit turns first, and only once obrot is 6 does the else branch start
                    // the diagonal walk.
                    ObrocDo(6);
                }
                else
                {
                    UstawStan(E_StannyJednostki.Chodzenie);
                    // The first diagonal step moves pozycja.Y off the row edge, so later ticks
                    // take the branch below.
                    pozycja.Y += 1f;
                    pozycja.X += 1f;
                   
                }
            }
            else if (PozycjaP.Y * 32 - pozycja.Y < 0)
            {
                pozycja.Y += 1f;
                pozycja.X += 1f;

                // The walk ends when pozycja is exactly 16 pixels right of and below the cell
                // corner; the +1 steps must land on these values exactly.
                if (pozycja.X - 16 == PozycjaP.X * 32 && pozycja.Y - 16 == PozycjaP.Y * 32)
                {
                    wychodzi = false;
                    Zatrzymaj();
                    UstawStan(E_StannyJednostki.Stan);
                }
            }


        }

       


        /// <summary>
        /// For the local player's own unit, shows the unit panel and plays one of two selection
        /// sounds. Every call marks the unit as selected and writes its name into the opis label.
        /// </summary>
        public override void ZaznaczJednostke(bool wroga = false)
        {
            if (!wroga)
            {
                ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Pokaz(rodzaj, 0);

                Random rng = new Random();

                int losuj = rng.Next(0, 2);

                if (losuj == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp1sel", this.PozycjaP,1f,true);
                }
                if (losuj == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp3sel", this.PozycjaP, 1f, true);
                }
            }
            zaznaczona = true;

            ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = "Trooper";
        }
        

        /// <summary>
        /// Plays one of three acknowledgement sounds, but only when the unit's colour matches the
        /// local player's colour, so orders to other players' units stay silent.
        /// </summary>
        public override void WydajRozkaz()
        {
            if (kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor)
            {
                Random rng = new Random();

                int losuj = rng.Next(0, 3);

                if (losuj == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp1ack", this.PozycjaP,1f,true);
                }
                if (losuj == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp2ack", this.PozycjaP, 1f,true);
                }
                if (losuj == 2)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\trp3ack", this.PozycjaP,1f, true);
                }
            }
        }
    }
}
