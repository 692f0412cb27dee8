/*
 * Defines the Reaper, a heavily armoured combat unit that is created either standing at a tile or
 * at a pixel position from which it walks out diagonally until it settles on its tile. Each update
 * Obsluga runs the inherited combat and movement logic, fires A_Trooperowa projectiles during the
 * attack animation, advances frames and state, and switches to dying once hp reaches zero.
 * UstawStan sets the frame limits and sounds for each state, and the drawing methods pick plain
 * and team-colour textures whose keys are built from the state, facing and frame, with shadows
 * skewed by the light angle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    //Reaper
    class J_Reaper : P_Jednostka
    {
        /// <summary>
        /// Death animation variant from 0 to 3, chosen in UstawStan; it replaces the facing in the
        /// dying texture keys and is reset to 0 whenever an attack starts.
        /// </summary>
        private int animacja;

        /// <summary>
        /// Places the unit standing at its tile with full stats.
        /// </summary>
        public J_Reaper(Point pozycja_jenostki, int wlasciciel) : base(pozycja_jenostki, wlasciciel)
        {
            Ustaw(pozycja_jenostki, wlasciciel);
        }

        /// <summary>
        /// Creates the unit at an arbitrary pixel position, facing direction 2 and walking;
        /// wychodzi makes Obsluga skip combat, movement and shooting and call Wychodz until the
        /// unit reaches its tile centre.
        /// </summary>
        public J_Reaper(Point pozycja_jenostki, Vector2 pozycja2_jednostki, int wlasciciel)
            : base(pozycja_jenostki, wlasciciel)
        {
            Ustaw(pozycja_jenostki, wlasciciel);
            pozycja = pozycja2_jednostki;
            obrot = 2;
            UstawStan(E_StannyJednostki.Chodzenie);

            wychodzi = true;
        }

        private void Ustaw(Point pozycja_jenostki, int wlasciciel)
        {
            // Offset from pozycja to the sprite's top-left corner, applied in every draw and
            // shadow call.
            korekta_grafiki = new Vector2(-160, -149);
            interwal_obrotu = 6;
            // Pixels per update; Wychodz uses it both as its step size and as the tolerance for
            // snapping to the tile centre.
            predkosc_ruchu = 31.0 / 32.0;
            UstawStan(E_StannyJednostki.Stan);

            hp = 10000;
            hp_max = 10000;
            wzrost = 40;
            zasieg_widzenia_dzien = 6;
            zasieg_widzenia_noc = 3;
            rodzaj = E_RodzajJednostki.Reaper;
            // Incoming projectiles take their damage from the entry of their atak array indexed by
            // this armour value.
            pancerz = E_PancerzJednostki.PojazdyH;
            bojowa = true;

            zasieg_broni = 100;
            animacja = 0;
            przeladowanie = 130;

            // Six shots per attack, matching the six frames 2 to 7 in which Strzelanie may fire;
            // UstawStan refills it when an attack starts.
            magazynek = 6;
            magazynek_max = 6;
        }

        public override void Destruktor()
        {
            // Clears the occupied flag of the map tile at the unit's current tile position.
            C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X, PozycjaP.Y].zajete = false;
        }

        public override void Narysuj(SpriteBatch spriteBatch)
        {
            // Each branch draws the plain sprite in white and then the "col" layer tinted with the
            // owner's colour from C_Core, both at the same position relative to the camera.
            if (this.stan != E_StannyJednostki.Obracanie && this.stan != E_StannyJednostki.Atak && this.stan != E_StannyJednostki.Umieranie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(this.kolor));
            }
            if (this.stan == E_StannyJednostki.Obracanie)
            {
                // Turning frames are keyed by both the old and the new facing.
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.stary_obrot + "_" + this.obrot + "_" + this.klatka)], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.stary_obrot + "_" + this.obrot + "_" + this.klatka)], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(this.kolor));
            }
            if (this.stan == E_StannyJednostki.Atak)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(this.kolor));
            }
            if (this.stan == E_StannyJednostki.Umieranie)
            {
                // Death frames are keyed by the chosen variant instead of the facing.
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.animacja + "_" + this.klatka)], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.animacja + "_" + this.klatka)], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(this.kolor));
            }
        }

        public override void NarysujCienie(SpriteBatch spriteBatch, int kat, int nasycenie)
        {
            // Screen position of the sprite's top-left corner; each shadow keeps this Y and moves
            // X left by tan(kat) times (Y plus texture height), so with kat 45 and Y 100 on a
            // texture 200 tall it shifts 300 pixels. Shadows are drawn black with alpha nasycenie.
            Vector2 pozycja_grafiki = this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV();
            if (this.stan != E_StannyJednostki.Obracanie && this.stan != E_StannyJednostki.Atak && this.stan != E_StannyJednostki.Umieranie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)], new Vector2(pozycja_grafiki.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozycja_grafiki.Y + C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)].Height), pozycja_grafiki.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)], new Vector2(pozycja_grafiki.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozycja_grafiki.Y + C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)].Height), pozycja_grafiki.Y), new Color(0, 0, 0, nasycenie));
            }
            if (this.stan == E_StannyJednostki.Obracanie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.stary_obrot + "_" + this.obrot + "_" + this.klatka)], new Vector2(pozycja_grafiki.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozycja_grafiki.Y + C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.stary_obrot + "_" + this.obrot + "_" + this.klatka)].Height), pozycja_grafiki.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.stary_obrot + "_" + this.obrot + "_" + this.klatka)], new Vector2(pozycja_grafiki.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozycja_grafiki.Y + C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.stary_obrot + "_" + this.obrot + "_" + this.klatka)].Height), pozycja_grafiki.Y), new Color(0, 0, 0, nasycenie));
            }
            if (this.stan == E_StannyJednostki.Atak)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)], new Vector2(pozycja_grafiki.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozycja_grafiki.Y + C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)].Height), pozycja_grafiki.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)], new Vector2(pozycja_grafiki.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozycja_grafiki.Y + C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.obrot + "_" + this.klatka)].Height), pozycja_grafiki.Y), new Color(0, 0, 0, nasycenie));
            }
            if (this.stan == E_StannyJednostki.Umieranie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.animacja + "_" + this.klatka)], new Vector2(pozycja_grafiki.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozycja_grafiki.Y + C_Zasoby.PobierzZasoby().Units[("reap//spr//reap_" + this.stan + "_" + this.animacja + "_" + this.klatka)].Height), pozycja_grafiki.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.animacja + "_" + this.klatka)], new Vector2(pozycja_grafiki.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (pozycja_grafiki.Y + C_Zasoby.PobierzZasoby().Units[("reap//col//reap_" + this.stan + "_" + this.animacja + "_" + this.klatka)].Height), pozycja_grafiki.Y), new Color(0, 0, 0, nasycenie));
            }
        }

        public override void UstawStan(int nowy_stan)
        {
            // Dying is final: once in Umieranie every later state change is ignored, so the death
            // animation cannot be interrupted.
            if (this.stan == E_StannyJednostki.Umieranie)
            {
                return;
            }
            Random random = new Random();
            // Each state resets klatka_int and sets its own klatka_int_max and klatka_max;
            // standing uses only frame 0 and walking frames 0 to 4.
            if (nowy_stan == E_StannyJednostki.Stan)
            {
                this.klatka_int = 0;
                this.klatka_int_max = 7;
                this.stan = E_StannyJednostki.Stan;
                this.klatka_max = 0;
            }
            if (nowy_stan == E_StannyJednostki.Chodzenie)
            {
                this.klatka_int = 0;
                this.klatka_int_max = 8;
                this.stan = E_StannyJednostki.Chodzenie;
                this.klatka_max = 4;
            }
            if (nowy_stan == E_StannyJednostki.Obracanie)
            {
                this.klatka_int = 0;
                this.stan = E_StannyJednostki.Obracanie;
                this.klatka = 0;
                this.klatka_max = 0;
                // Turning uses interwal_obrotu, 6 for this unit, as its interval.
                this.klatka_int_max = this.interwal_obrotu;
            }
            if (nowy_stan == E_StannyJednostki.Atak)
            {
                this.klatka_int = 0;
                this.klatka_int_max = 7;
                this.stan = E_StannyJednostki.Atak;
                this.klatka = 0;
                this.animacja = 0;
                this.klatka_max = 10;

                // Reloads the full magazine at the start of every attack, so each attack animation
                // can fire up to six projectiles.
                this.magazynek = this.magazynek_max;

                // Next(0, 3) returns 0 to 2, so the dzwiek == 3 branch is never taken.
                int dzwiek = random.Next(0, 3);
                if (dzwiek == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mechwea", this.PozycjaP, 1.0f, false);
                }
                if (dzwiek == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mechwea2", this.PozycjaP, 1.0f, false);
                }
                if (dzwiek == 2)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mechwea3", this.PozycjaP, 1.0f, false);
                }
                if (dzwiek == 3)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mechwea3", this.PozycjaP, 1.0f, false);
                }
            }
            if (nowy_stan == E_StannyJednostki.Umieranie)
            {
                this.klatka_int = 0;
                this.stan = E_StannyJednostki.Umieranie;
                this.klatka = 0;
                this.animacja = random.Next(0, 4);
                if (this.animacja == 4)
                {
                    this.animacja = 3;
                }
                this.klatka_max = 16;
                this.klatka_int_max = 7;
                int dzwiek = random.Next(0, 2);
                if (dzwiek == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mechdea", this.PozycjaP, 1.0f, false);
                }
                if (dzwiek == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mechdea1", this.PozycjaP, 1.0f, false);
                }
                if (dzwiek == 2)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mechdea1", this.PozycjaP, 1.0f, false);
                }
            }
            // Keeps the current frame in range for the new state; e.g. walking at frame 3 then
            // switching to Stan, whose klatka_max is 0, restarts at frame 0.
            if (klatka > klatka_max)
                klatka = 0;
        }

        public override void Obsluga()
        {
            // While wychodzi is set none of the three behaviour calls run; the unit only animates
            // and walks out.
            if (!this.wychodzi && this.stan != E_StannyJednostki.Umieranie)
            {
                this.ObslugaWalki();
            }
            // Movement is skipped during attacks, so the unit stands still while firing.
            if (!this.wychodzi && this.stan != E_StannyJednostki.Atak && this.stan != E_StannyJednostki.Umieranie)
            {
                this.ObslugaPoruszania();
            }
            if (!this.wychodzi && this.stan != E_StannyJednostki.Umieranie)
            {
                this.Strzelanie();
            }
            // Frames and state advance after the behaviour calls in every update, also while
            // walking out or dying.
            this.PrzeliczKlatki();
            this.PrzeliczStan();
            if (this.wychodzi)
            {
                this.Wychodz();
            }
            // Clamps hp at 0 and starts dying only once; UstawStan would also ignore a repeat.
            if (this.hp <= 0)
            {
                this.hp = 0;
                if (this.stan != E_StannyJednostki.Umieranie)
                    this.UstawStan(E_StannyJednostki.Umieranie);
            }
        }

        private void Strzelanie()
        {
            // Drops the target if it is no longer in the shared unit dictionary, checked under
            // that dictionary's lock.
            if (wrog != -1)
            {
                lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                {
                    if (!C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(wrog))
                        wrog = -1;
                }
            }

            // Fires at most one projectile per frame, on the update where klatka_int is 0, during
            // frames 2 to 7 of the attack and only while rounds remain.
            if (stan == E_StannyJednostki.Atak && wrog != -1 && klatka >= 2 && klatka <= 7 && klatka_int == 0 && magazynek > 0)
            {
                C_Potyczka.PobierzPotyczke().pociski.DodajPocisk(new A_Trooperowa(this));
                magazynek--;
            }
        }

        private void Wychodz()
        {
            // czekaj delays the walk-out by that many updates.
            if (czekaj > 0)
            {
                czekaj--;
                return;
            }

            // Finishes when both axes are within one step of the tile centre, e.g. tile (3, 5) has
            // centre (112, 176); the unit then snaps there, stops and stands.
            if (Math.Abs(PozycjaP.Y * 32 + 16 - pozycja.Y) < predkosc_ruchu && Math.Abs(PozycjaP.X * 32 + 16 - pozycja.X) < predkosc_ruchu)
            {
                pozycja = new Vector2(PozycjaP.X * 32 + 16, PozycjaP.Y * 32 + 16);
                wychodzi = false;
                Zatrzymaj();
                UstawStan(E_StannyJednostki.Stan);
                return;
            }

            // Walks up and to the right by 0.8 of the movement speed on each axis, about 0.775
            // pixels per update.
            pozycja.X += (float)predkosc_ruchu * 0.8f;
            pozycja.Y -= (float)predkosc_ruchu * 0.8f;
        }

        public override void ZaznaczJednostke(bool wroga = false)
        {
            // Only a friendly selection opens the unit tab on the "potyczka" screen and plays one
            // of three random selection sounds; the description label is set to Reaper in both
            // cases.
            if (!wroga)
            {
                ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Pokaz(this.rodzaj, 0);
                Random random = new Random();
                // Next(0, 3) gives 0 to 2, so the dzwiek == 3 branch is never taken.
                int dzwiek = random.Next(0, 3);
                if (dzwiek == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mech1sel", this.PozycjaP, 1.0f, true);
                }
                if (dzwiek == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mech2sel", this.PozycjaP, 1.0f, true);
                }
                if (dzwiek == 2)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mech3sel", this.PozycjaP, 1.0f, true);
                }
                if (dzwiek == 3)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mech3sel", this.PozycjaP, 1.0f, true);
                }
            }
            zaznaczona = true;
            ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = "Reaper";
        }

        public override void WydajRozkaz()
        {
            // The acknowledgement sound plays only when the unit's colour matches the local
            // player's colour.
            if (kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor)
                C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("reap\\mechack", this.PozycjaP, 1.0f, true);
        }
    }
}
