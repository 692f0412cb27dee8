/*
 * A commander unit built on P_Jednostka. It draws itself and its shadow from textures keyed by
 * state, facing and frame, updates itself once per tick, and can call in a drop ship with
 * reinforcements once its skill meter is full. Obsluga is the per-tick entry point: it charges the
 * meter, runs combat, movement and firing, advances the animation, finishes the exit walk and
 * drives any reinforcement order. RozkazPrzyslijPosilki only stores a target point in
 * cel_posilkow, and ObslugaPosilkow acts on it over later ticks. The point (-1,-1) in cel_posilkow
 * means no order is pending, and R_Stop and R_Move reset it to that value.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    class J_Commander : P_Jednostka
    {
        /// <summary>
        /// Index of the randomly chosen attack or death animation variant, set in UstawStan and
        /// placed in the texture keys for those two states: 0 or 1 for attack, 0 to 5 for death.
        /// </summary>
        private int animacja;
        /// <summary>
        /// Map tile where the reinforcement drop ship should land; (-1,-1) means no order is
        /// pending. While it is set, Obsluga skips ObslugaWalki and Strzelanie.
        /// </summary>
        private Point cel_posilkow;
        /// <summary>
        /// Skill charge, raised by one per Obsluga call and capped at ladowanie_umiejetnosci_max.
        /// Only the exact maximum counts as full, both for the drop and for the ability button.
        /// </summary>
        private int ladowanie_umiejetnosci;
        private int ladowanie_umiejetnosci_max;

        /// <summary>
        /// Creates a commander that starts standing on the tile pozycja_jenostki.
        /// </summary>
        public J_Commander(Point pozycja_jenostki, int wlasciciel)
            : base(pozycja_jenostki, wlasciciel)
        {//Konstruktor zwykły
            // Ustaw runs after the base constructor, so its values are the ones the unit starts
            // with.
            this.Ustaw(pozycja_jenostki, wlasciciel);
        }

        /// <summary>
        /// Creates a commander that starts at the pixel position pozycja2_jednostki and walks to
        /// its tile pozycja_jenostki. While wychodzi is true, Obsluga runs Wychodz instead of
        /// combat and movement.
        /// </summary>
        public J_Commander(Point pozycja_jenostki, Vector2 pozycja2_jednostki, int wlasciciel)
            : base(pozycja_jenostki, wlasciciel)
        {//Konstruktor z wychodzi
            this.Ustaw(pozycja_jenostki, wlasciciel);

            pozycja = pozycja2_jednostki;//zmiana pozycji

            obrot = 8;//Obrót na dole mapy
            // Walking frames play during the exit; Wychodz switches to Stan only when it turns the
            // unit or when the exit ends.
            UstawStan(E_StannyJednostki.Chodzenie);
            wychodzi = true;//wyjście z pozycji szkieletu do pozycji wolnej
        }

        /// <summary>
        /// Shared setup for both constructors: stats, weapon, magazine, empty reinforcement order
        /// and a partly charged skill meter.
        /// </summary>
        private void Ustaw(Point pozycja_jenostki, int wlasciciel)
        {//Ustawienie jednostki
            // Offset from the unit's position to the top-left corner of its sprite, added in every
            // draw call.
            korekta_grafiki = new Vector2(-160, -129);
            // In UstawStan this gives 20 / (7 + 1) = 2 ticks per frame of the turning animation.
            interwal_obrotu = 20;
            predkosc_ruchu = 1.5;
            UstawStan(E_StannyJednostki.Stan);
            hp = 50000;
            hp_max = 50000;
            wzrost = 40;
            zasieg_widzenia_dzien = 10;
            zasieg_widzenia_noc = 5;
            rodzaj = E_RodzajJednostki.Commander;
            pancerz = E_PancerzJednostki.PiechotaH;
            bojowa = true;
            zasieg_broni = 250;
            animacja = 0;
            przeladowanie = 60;
            magazynek = 8;
            magazynek_max = 8;
            cel_posilkow = new Point(-1, -1);
            ladowanie_umiejetnosci_max = 15000;
            // 15000 * 0.75 = 11250, so the first drop becomes possible after 3750 update ticks.
            ladowanie_umiejetnosci = (int)(ladowanie_umiejetnosci_max * 0.75f);//ustawie umiejętność na 75% tak na początek
        }

       

        /// <summary>
        /// Draws two layers for the current frame: the "spr" texture unchanged (white), then the
        /// "col" texture tinted with the owner's colour from ZwrocKolor. The key depends on the
        /// state. Normal states use state_facing_frame, turning uses
        /// state_oldFacing_newFacing_frame, attack adds the animation variant after the facing, and
        /// death uses state_variant_frame without any facing.
        /// </summary>
        public override void Narysuj(SpriteBatch spriteBatch)
        {//funckja rysująca jednostkę
            // These four conditions cover separate states, so exactly one pair of textures is
            // drawn each call.
            if (stan != E_StannyJednostki.Obracanie && stan != E_StannyJednostki.Atak && stan != E_StannyJednostki.Umieranie)
            {//Sprawdzają czy można go narysować w obecnym stanie
                // Screen position is the world position plus the sprite offset minus the camera
                // position.
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));
            }
            if (stan == E_StannyJednostki.Obracanie)
            {//Sprawdzają czy można go narysować w obecnym stanie
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));
            }
            if (stan == E_StannyJednostki.Atak)
            {//Sprawdzają czy można go narysować w obecnym stanie
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));
            }
            if (stan == E_StannyJednostki.Umieranie)
            {//Sprawdzają czy można go narysować w obecnym stanie
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));
            }
        }//Narysować jednostkę 

        public override void NarysujCienie(SpriteBatch spriteBatch, int kat, int nasycenie)
        {
            // Screen-space top-left of the sprite, shared by every shadow draw below.
            Vector2 odp = pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV();
            // The shadow uses the same texture keys as Narysuj, drawn in black with alpha
            // nasycenie. Each sprite is shifted left by tan(kat) * (screen Y + texture height),
            // and Y stays the same. For example, kat 45 gives tan 1, so with odp.Y 100 and a
            // texture 200 high the shadow moves 300 px left; a negative kat shifts it right.
            if (stan != E_StannyJednostki.Obracanie && stan != E_StannyJednostki.Atak && stan != E_StannyJednostki.Umieranie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], new Vector2(odp.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * ((odp.Y + C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()].Height)), odp.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], new Vector2(odp.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * ((odp.Y + C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()].Height)), odp.Y), new Color(0, 0, 0, nasycenie));
            }
            if (stan == E_StannyJednostki.Obracanie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], new Vector2(odp.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * ((odp.Y + C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()].Height)), odp.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()], new Vector2(odp.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * ((odp.Y + C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + stary_obrot.ToString() + "_" + obrot.ToString() + "_" + klatka.ToString()].Height)), odp.Y), new Color(0, 0, 0, nasycenie));
            }
            if (stan == E_StannyJednostki.Atak)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], new Vector2(odp.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * ((odp.Y + C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()].Height)), odp.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], new Vector2(odp.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * ((odp.Y + C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + obrot.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()].Height)), odp.Y), new Color(0, 0, 0, nasycenie));
            }
            if (stan == E_StannyJednostki.Umieranie)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], new Vector2(odp.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * ((odp.Y + C_Zasoby.PobierzZasoby().Units["trsc//spr//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()].Height)), odp.Y), new Color(0, 0, 0, nasycenie));
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()], new Vector2(odp.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * ((odp.Y + C_Zasoby.PobierzZasoby().Units["trsc//col//trsc_" + stan.ToString() + "_" + animacja.ToString() + "_" + klatka.ToString()].Height)), odp.Y), new Color(0, 0, 0, nasycenie));
            }
        }

        /// <summary>
        /// Draws the skill-meter icon above a selected unit, choosing one of ten textures by charge
        /// percentage in bands 11 points wide. For example, the starting charge 11250 gives 11250 *
        /// 100 / 15000 = 75, which falls in the 66 to 76 band and picks "//commander//7".
        /// </summary>
        private void NarysujPasek(SpriteBatch spriteBatch)
        {
            if (zaznaczona == true)
           {
                 // Integer division truncates, so 14999 gives 99 and still shows texture 9; only a
                 // full meter reaches 100 and texture 10. The product stays within int because the
                 // charge never exceeds 15000.
                 int pozostale_procenty = (ladowanie_umiejetnosci * 100) / ladowanie_umiejetnosci_max;
                  if (pozostale_procenty < 11)
              {
                     spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//1"], this.pozycja -                C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
             }
                  if (pozostale_procenty >= 11 && (pozostale_procenty < 22))
                  {
                     spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//2"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
              }
                  if (pozostale_procenty >= 22 && (pozostale_procenty < 33))
                             {
                                 spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//3"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
                         }
                  if (pozostale_procenty >= 33 && (pozostale_procenty < 44))
                             {
                                 spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//4"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
                         }
                  if (pozostale_procenty >= 44 && (pozostale_procenty < 55))
                             {
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//5"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
                         }
                  if (pozostale_procenty >= 55 && (pozostale_procenty < 66))
                             {
                                 spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//6"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
                         }
                  if (pozostale_procenty >= 66 && (pozostale_procenty < 77))
                             {
                                 spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//7"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
                         }
                  if (pozostale_procenty >= 77 && (pozostale_procenty < 88))
                             {
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//8"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
                        }
                  if (pozostale_procenty >= 88 && (pozostale_procenty <= 99))
                             {
                                 spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//9"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
                         }
                  if (pozostale_procenty > 99 && (pozostale_procenty <= 100))
                             {
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["//commander//10"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(5, this.wzrost + 5), Color.White);
                         }
         }
       }




        /// <summary>
        /// Draws a selected unit's health icon in bands 20 points wide, then its skill meter.
        /// Separately, it draws a badge whenever the local player's fog-of-war array holds 2 at the
        /// unit's tile, selected or not. For example, hp 9999 of 50000 gives 19, which picks G1;
        /// Obsluga clamps hp at 0, so a dead unit also shows G1.
        /// </summary>
        public override void NarysujHp(SpriteBatch spriteBatch)
        {
            

            if (zaznaczona == true)
            {
                // Prevents division by zero; with hp_max at 0 no health icon is drawn, but the
                // meter still is.
                if (hp_max > 0)
                {
                    int pozostale_procenty = (hp * 100) / hp_max;

                    if (pozostale_procenty < 20)
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//G1"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(8, this.wzrost + 2), Color.White);
                    }

                    if (pozostale_procenty >= 20 && (pozostale_procenty < 40))
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//G2"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(8, this.wzrost + 2), Color.White);
                    }

                    if (pozostale_procenty >= 40 && (pozostale_procenty < 60))
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//G3"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(8, this.wzrost + 2), Color.White);
                    }

                    if (pozostale_procenty >= 60 && (pozostale_procenty < 80))
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//G4"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(8, this.wzrost + 2), Color.White);
                    }

                    if (pozostale_procenty >= 80 && (pozostale_procenty <= 100))
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//G5"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(8, this.wzrost + 2), Color.White);
                    }
                }
                // The skill meter is drawn only here, so it appears only for a selected commander.
                this.NarysujPasek(spriteBatch);
            }
            if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[PozycjaP.X, PozycjaP.Y] == 2)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["commander//odznaka"], this.pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() + new Vector2(-6, -60), Color.White);
            }

        }//funkcja do rysowania zycia jednostki

        /// <summary>
        /// Stores the drop point and plays an acknowledgement sound. It does not check the meter;
        /// ObslugaPosilkow walks to the point on later ticks and drops the order without spawning
        /// if the meter is not full.
        /// </summary>
        public void RozkazPrzyslijPosilki(Point gdzie)
        {
            this.cel_posilkow = gdzie;
            WydajRozkaz();
        }

        /// <summary>
        /// Sets the frame interval (klatka_int_max) and the last frame index (klatka_max) for the
        /// new state. Attack also refills the magazine, picks a variant and plays a shot sound.
        /// Death picks a variant, spawns an empty drop ship on the unit's tile and plays one of
        /// four death sounds. Stan and Chodzenie keep the current frame, which the check at the end
        /// corrects.
        /// </summary>
        public override void UstawStan(int nowy_stan)//metoda przyjmuje liczbę i zmienia animację na podetawie tej liczby
        {
            // Once dying, every later state change is ignored, so the hp check in Obsluga cannot
            // restart the death.
            if (stan == E_StannyJednostki.Umieranie)
            {
                return;//śmierci nie przerwie się
            }
            Random rand = new Random();
            if (nowy_stan == E_StannyJednostki.Stan)
            {//STOI
                klatka_int = 0;
                klatka_int_max = 5;
                stan = E_StannyJednostki.Stan;
                klatka_max = 0;
            }
            if (nowy_stan == E_StannyJednostki.Chodzenie)
            {//IDZIE
                klatka_int = 0;
                klatka_int_max = 3;
                stan = E_StannyJednostki.Chodzenie;
                klatka_max = 7;
            }
            if (nowy_stan == E_StannyJednostki.Obracanie)
            {//Obraca się do pozycji {obrot}
                klatka_int = 0;
                stan = E_StannyJednostki.Obracanie;
                klatka = 0;
                klatka_max = 7;
                // Spreads the turning time over all eight frames; with interwal_obrotu 20 each
                // frame lasts 2 ticks.
                klatka_int_max = interwal_obrotu / (klatka_max + 1);
            }
            if (nowy_stan == E_StannyJednostki.Atak)
            {//STRZELA
                klatka_int = 0;
                klatka_int_max = 5;
                stan = E_StannyJednostki.Atak;
                klatka = 0;
                animacja = rand.Next(0, 2);

                if (animacja == 2)
                {//proporcje powinny być chyba 50/50
                    animacja = 1;
                }

                klatka_max = 8;
                // The magazine is refilled each time an attack animation starts, and Strzelanie
                // spends it during that animation.
                magazynek = magazynek_max;
                // Values 0 and 1 both play "sniper", so it comes up twice as often as "sniper2".
                int dzwiek = rand.Next(0, 3);
                if (dzwiek == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\sniper", PozycjaP, 1.0f, false);
                }
                if (dzwiek == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\sniper", PozycjaP, 1.0f, false);
                }
                if (dzwiek == 2)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\sniper2", PozycjaP, 1.0f, false);
                }
            }

            if (nowy_stan == E_StannyJednostki.Umieranie)
            {//GINIE (losowa animacja)
                klatka_int = 0;
                stan = E_StannyJednostki.Umieranie;
                klatka = 0;
                animacja = rand.Next(0, 6);

                if (animacja == 6)
                {
                    animacja = 5;
                }

                klatka_max = 15;
                klatka_int_max = 4;
                int dzwiek = rand.Next(0, 4);
                // The drop ship gets an empty passenger list and this unit's colour and tile.
                List<C_Unit> szkielet_ds = new List<C_Unit>();
                C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_DropShip(PozycjaP, kolor, szkielet_ds));
                if (dzwiek == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea", PozycjaP, 1.0f, false);
                }
                if (dzwiek == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea1", PozycjaP, 1.0f, false);
                }
                if (dzwiek == 2)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea2", PozycjaP, 1.0f, false);
                }
                if (dzwiek == 3)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea3", PozycjaP, 1.0f, false);
                }
                if (dzwiek == 4)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("trooper\\tropdea3", PozycjaP, 1.0f, false);
                }
            } //END_GIŃ

            // Stan keeps the current frame but sets klatka_max to 0. A walking unit stopped on
            // frame 5 would have no texture for that key, so the frame is reset to 0.
            if (klatka > klatka_max)
            {//zabezpieczenie od potęgi
                klatka = 0;
            }
        }//metoda przyjmuje liczbę i zmienia animację na podetawie tej liczby

        /// <summary>
        /// Runs one update tick; the order of the steps matters. Combat and firing are skipped
        /// while exiting or while a reinforcement order is pending, and movement is skipped during
        /// the attack animation. Animation advances every tick, even during the exit.
        /// </summary>
        public override void Obsluga()
        {//Obsługa jednostek

            // With the cap at 15000, an empty meter is full again after 15000 calls.
            if (ladowanie_umiejetnosci < ladowanie_umiejetnosci_max)
            {
                ladowanie_umiejetnosci = ladowanie_umiejetnosci + 1;
            }
            if (wychodzi == false && cel_posilkow == new Point(-1, -1))
            {
                ObslugaWalki();
            }
            if (wychodzi == false && stan != E_StannyJednostki.Atak)
            {
                ObslugaPoruszania();
            }
            if (wychodzi == false && cel_posilkow == new Point(-1, -1))
            {
                Strzelanie();
            }
            // PrzeliczKlatki in this class makes the last death frame linger before the base class
            // advances it.
            PrzeliczKlatki();//Służy do przeliczania klatek animacji
            PrzeliczStan();//Służy do zatrzymania animacji jedostek itp

            if (wychodzi == true)
            {//wychodzi z potguona
                Wychodz();
            }
            // Runs after movement each tick, so ObslugaPosilkow sees the position reached on this
            // tick.
            if (cel_posilkow != new Point(-1, -1))
            {
                ObslugaPosilkow();
            }
            // Clamps hp at zero and starts the death once; UstawStan ignores any later call.
            if (hp <= 0)
            {
                hp = 0;
                if (stan != E_StannyJednostki.Umieranie)
                {//ginie to trzeba to zmienić
                    UstawStan(E_StannyJednostki.Umieranie);
                }
            }
        }

        /// <summary>
        /// Cancels a pending drop before the base stop, so combat resumes.
        /// </summary>
        public override void R_Stop()
        {
            cel_posilkow = new Point(-1, -1);
            base.R_Stop();
        }

        /// <summary>
        /// A manual move cancels a pending drop, so the commander does not return to the old drop
        /// point.
        /// </summary>
        public override void R_Move(Point punkt_docelowy, bool wyciszony = false)
        {
            cel_posilkow = new Point(-1, -1);
            base.R_Move(punkt_docelowy, wyciszony);
        }

        /// <summary>
        /// Handles a pending drop in steps over several ticks. It waits while czekaj is positive,
        /// walks until within distance 8 of the target, waits until the pixel position is centred
        /// on a tile, stops, and turns to face the target. Once facing it, it spawns the drop ship
        /// if the meter is full; otherwise it silently cancels the order.
        /// </summary>
        private void ObslugaPosilkow()
        {
            if (this.czekaj > 0)
            {
                return;
            }
            if (cel_posilkow.X != -1 && cel_posilkow.Y != -1)
            {
                // The drop point may be up to 8 away as measured by OdlegloscPunktow; beyond that
                // the unit keeps walking toward it.
                if (OdlegloscPunktow(this.PozycjaP, this.cel_posilkow) > 8.0)
                {
                    Idz(cel_posilkow, true);
                }
                else if ((this.pozycja.X - 16f) % 32f == 0 && (this.pozycja.Y - 16f) % 32f == 0)
                {
                    // Reached only when the pixel position is a tile centre. For tile (3,4) that
                    // is (112,144): (112 - 16) % 32 = 0 and (144 - 16) % 32 = 0. This keeps the
                    // unit from stopping between tiles.
                    this.UstawStan(E_StannyJednostki.Stan);
                    int nowy_obrot = this.KatPozycjiNaObrot(this.PozycjaP, cel_posilkow);
                    // ObrocDo starts a turn; on later ticks this comparison is repeated until the
                    // facing matches, and only then does the drop happen.
                    if (this.obrot != nowy_obrot)
                    {
                        this.ObrocDo(this.KatPozycjiNaObrot(this.PozycjaP, cel_posilkow));
                    }
                    else
                    {
                        // Uses exact equality, which works because the charge is capped at the
                        // maximum in Obsluga.
                        if (ladowanie_umiejetnosci == ladowanie_umiejetnosci_max)
                        {
                            C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("Commander\\cmnddply", PozycjaP, 1.0f, false);
                            UstawStan(E_StannyJednostki.Atak);
                            // Sets czekaj to the reload time (60), the same wait ObslugaPosilkow
                            // checks at its start.
                            this.czekaj = this.przeladowanie;
                            // Two troopers and one reaper are built at Point.Zero with the
                            // commander's colour and handed to the drop ship, which lands at
                            // cel_posilkow.
                            List<C_Unit> szkielet_ds = new List<C_Unit>();
                            szkielet_ds.Add(new J_Trooper(Point.Zero, kolor));
                            szkielet_ds.Add(new J_Trooper(Point.Zero, kolor));
                            szkielet_ds.Add(new J_Reaper(Point.Zero, kolor));
                            C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_DropShip(cel_posilkow, kolor, szkielet_ds));
                            // Clearing the order lets Obsluga resume combat and firing on the next
                            // tick.
                            cel_posilkow = new Point(-1, -1);
                            this.Zahamuj();
                            // The meter restarts from zero, so the next drop needs another 15000
                            // ticks.
                            ladowanie_umiejetnosci = 0;
                        }
                        else
                        {
                            // The meter is not full: the order is dropped with no sound and no
                            // spawn, and the unit stops.
                            cel_posilkow = new Point(-1, -1);
                            this.Zahamuj();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Frees the map tile under the unit's current tile position when the unit is removed.
        /// </summary>
        public override void Destruktor()
        {//przy zniszczeniu jednostki wywoływana
            C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X, PozycjaP.Y].zajete = false;
        }

        protected override void PrzeliczKlatki()
        {//służy do przeliczania klatek animacji
            // On the final death frame, at sub-tick 1, the frame interval is raised to 100. The
            // change is made before base.PrzeliczKlatki so that the base class already uses the
            // longer interval.
            if (this.stan == E_StannyJednostki.Umieranie && this.klatka == this.klatka_max && this.klatka_int == 1)
            {//na 1 klatce dłuższe stanie po godnej śmierci
                this.klatka_int_max = 100;
            }
            base.PrzeliczKlatki();
        }

        /// <summary>
        /// First drops the target id if it is no longer in the unit dictionary. Then it fires one
        /// A_Commanderowa projectile at the start of each attack frame from 2 to 7 while the
        /// magazine has rounds.
        /// </summary>
        private void Strzelanie()
        {//tutaj jednostka strzela
            if (wrog != -1)
            {//sprawdza czy nie usunęła się
                // Locks the unit dictionary while checking it; the target id is reset to -1 if the
                // unit is gone.
                lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                {
                    if (C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(wrog) == false)
                    {
                        wrog = -1;
                    }
                }
            }
            // klatka_int == 0 limits firing to the first sub-tick of a frame, so each of those
            // frames fires at most once.
            if (stan == E_StannyJednostki.Atak && wrog != -1 && klatka >= 2 && klatka <= 7 && klatka_int == 0 && magazynek > 0)
            {//STRZAŁ
                C_Potyczka.PobierzPotyczke().pociski.DodajPocisk(new A_Commanderowa(this));
                magazynek--;
            }
        }

        /// <summary>
        /// Moves the unit from its starting pixel position onto its tile in phases. It first waits
        /// while czekaj is positive, then moves down 1.5 px per tick until Y equals the top edge of
        /// its row. There it turns to facing 6, then steps 1 px right and 1 px down each tick until
        /// it reaches the tile centre, where wychodzi is cleared.
        /// </summary>
        private void Wychodz()
        {//COMMANDER WYCHODZI
            if (czekaj > 0)
            {//Czeka z wyjściem
                czekaj--;
                return;
            }

            // PozycjaP.Y * 32 is the top edge of the tile row in pixels. For row 10 that is 320: a
            // start Y of 317 goes to 318.5 and then 320, which enters the next branch.
            if (PozycjaP.Y * 32 - pozycja.Y > 0)
            {
                pozycja.Y += 1.5f;
            }
            else if (PozycjaP.Y * 32 - pozycja.Y == 0)
            {//wychodzi
                if (obrot != 6)
                {//obracam się
                    UstawStan(E_StannyJednostki.Stan);
                    ObrocDo(6);
                }
                else
                {
                    // The first diagonal step moves Y below the row edge, so the following ticks
                    // take the last branch.
                    UstawStan(E_StannyJednostki.Chodzenie);
                    pozycja.Y += 1;
                    pozycja.X += 1;
                }
            }
            else if (PozycjaP.Y * 32 - pozycja.Y < 0)
            {
                pozycja.Y += 1;
                pozycja.X += 1;
                // Both axes step by 1 from the row edge, 16 steps in total, so this exact centre
                // test is met only if X was PozycjaP.X * 32 when Y reached the row edge.
                if (pozycja.X - 16 == PozycjaP.X * 32 && pozycja.Y - 16 == PozycjaP.Y * 32)
                {//prawie gotowe
                    wychodzi = false;
                    // Clearing wychodzi lets Obsluga run combat and movement again on the next
                    // tick.
                    Zatrzymaj();
                    UstawStan(E_StannyJednostki.Stan);
                }
            }
        }//funckja gdzie wychodzi z pozycji szkieletu

        /// <summary>
        /// For the player's own unit, shows the zakladka0 panel with the ability flag (1 when the
        /// meter is full, 0 otherwise) and plays one of two selection sounds. For any unit, it then
        /// marks the commander as selected and sets the description label.
        /// </summary>
        public override void ZaznaczJednostke(bool wroga = false)//funkcja wywoływana po zaznaczeniu jednostki
        {//funkcja wywoływana po zaznaczeniu jednostki
            if (wroga == false)
            {
                if (this.ladowanie_umiejetnosci == this.ladowanie_umiejetnosci_max)
                {
                    ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Pokaz(rodzaj,1);
                }
                else
                {
                    ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Pokaz(rodzaj, 0);
                }
                Random rand = new Random();
                int dzwiek = rand.Next(0, 2);
                if (dzwiek == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\cmndsel", PozycjaP, 1.0f, true);
                }
                if (dzwiek == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\cmndsel1", PozycjaP, 1.0f, true);
                }
            }
            // NarysujHp and NarysujPasek read this flag to draw the health and meter icons.
            zaznaczona = true;
            ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = "" + "Commander";
        }//funkcja wywoływana po zaznaczeniu jednostki

        /// <summary>
        /// Plays one of four acknowledgement sounds, chosen at random, but only when this unit's
        /// colour matches the local player's colour.
        /// </summary>
        public override void WydajRozkaz()
        {
            if (kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor)
            {//Tylko jak to moja jednostka
                Random rand = new Random();
                int dzwiek = rand.Next(0, 4);
                if (dzwiek == 0)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\cmndack", PozycjaP, 1.0f, true);
                }
                if (dzwiek == 1)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\cmndack1", PozycjaP, 1.0f, true);
                }
                if (dzwiek == 2)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\cmndack2", PozycjaP, 1.0f, true);
                }
                if (dzwiek == 3)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\cmndack3", PozycjaP, 1.0f, true);
                }
                if (dzwiek == 4)
                {
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("commander\\cmndack3", PozycjaP, 1.0f, true);
                }
            }
        }
    }

}
