/*
 * Holds one menu screen: the name of a background texture and a set of named controls, and runs
 * drawing, input and per-tick work for them. Narysuj paints the background and then each control
 * with the same fade value. Sterowanie counts licznik down on each call, moves keyboard focus with
 * the Down and Up keys through PrzejdzWDol and PrzejdzWGore, and gives focus to a selectable
 * control under the mouse. Obsluga lets the focused control handle input once licznik is zero,
 * uses its return value as the next delay, and then runs Czynnosc on every control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace DC2
{
    public class C_Ekran
    {
        /// <summary>
        /// Controls keyed by their own nazwa. Lookups through Kontrolka and the indexer throw
        /// KeyNotFoundException for a name that was never added.
        /// </summary>
        Dictionary<string, C_Kontrolka> kontrolki;
        /// <summary>
        /// Name of the focused control, or "" while no control has focus. The keyboard walk and
        /// Obsluga do nothing while it is empty.
        /// </summary>
        public string fokus;
        string tlo;
        /// <summary>
        /// Delay in calls before keys are read again or the focused control's Obsluga runs.
        /// Sterowanie lowers it by one per call, and focus moves and Obsluga set it again.
        /// </summary>
        public int licznik;
        /// <summary>
        /// Set to true once any control with sterowalna is added. It is never cleared, and while it
        /// is false the Up and Down walk returns false at once.
        /// </summary>
        bool jakas_sterowalna;
        bool obsluga_klawiatury;

        /// <summary>
        /// licznik starts at 20, so the first 20 calls to Sterowanie read no keys and Obsluga skips
        /// the focused control until then.
        /// </summary>
        public C_Ekran(string nazwa_tla, bool klawiatura=true)
        {
            this.kontrolki = new Dictionary<string, C_Kontrolka>();
            this.tlo = nazwa_tla;
            this.fokus = "";
            this.licznik = 20;
            this.jakas_sterowalna = false;
            this.obsluga_klawiatury = klawiatura;
        }

        /// <summary>
        /// A control whose name is already present is ignored without any error. The first enabled
        /// control added takes focus even if it is not sterowalna.
        /// </summary>
        public void NowaKontrolka(C_Kontrolka nowa_kontrolka)
        {
            if (!kontrolki.ContainsKey(nowa_kontrolka.nazwa))
            {
                kontrolki.Add(nowa_kontrolka.nazwa, nowa_kontrolka);
                if (fokus == "" && nowa_kontrolka.enabled)
                {
                    fokus = nowa_kontrolka.nazwa;
                    kontrolki[nowa_kontrolka.nazwa].UstawFokus(true);
                }
                if (nowa_kontrolka.sterowalna)
                {
                    jakas_sterowalna = true;
                }
            }
        }

        void NarysujTlo(SpriteBatch spriteBatch, int fade)
        {
            // The background is looked up by name, and fade is used for all four colour channels.
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[tlo], Vector2.Zero, new Color(fade, fade, fade, fade));
        }
        void NarysujKontrolki(SpriteBatch spriteBatch, int fade)
        {
            foreach (KeyValuePair<string, C_Kontrolka> x in kontrolki)
            {
                x.Value.Narysuj(spriteBatch, fade);
            }
        }

        /// <summary>
        /// The background is drawn first, so the controls are painted over it.
        /// </summary>
        public void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            NarysujTlo(spriteBatch, fade);
            NarysujKontrolki(spriteBatch, fade);
        }
        /// <summary>
        /// The focused control's Obsluga runs only when licznik is zero, and its return value is
        /// the wait before it runs again. For example, a return of 10 means Sterowanie must be
        /// called ten more times first. Czynnosc runs on every control on each call, whatever the
        /// focus or delay.
        /// </summary>
        public void Obsluga()
        {
            if (licznik == 0 && fokus != "")
            {
                licznik = kontrolki[fokus].Obsluga();
            }
            foreach (KeyValuePair<string, C_Kontrolka> x in kontrolki)
            {
                x.Value.Czynnosc();
            }
        }

        public C_Kontrolka this[string nazwa]
        {
            get
            {
                return Kontrolka(nazwa);
            }
        }

        public C_Kontrolka Kontrolka(string nazwa)
        {
            return kontrolki[nazwa];
        }

        /// <summary>
        /// Moves focus to the next control in the dictionary's enumeration order, wrapping from the
        /// last back to the first. It returns true whenever the current focus was found, even if
        /// the walk ended on a control that cannot take focus.
        /// </summary>
        public bool PrzejdzWDol(int krok = 0)
        {
            if (!jakas_sterowalna)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < kontrolki.Count; i++)
                {
                    // Finds the focused entry by position. If fokus is "" or names no control, no
                    // entry matches and the method falls through to return false.
                    if (kontrolki.ElementAt(i).Value.nazwa == fokus)
                    {
                        kontrolki.ElementAt(i).Value.UstawFokus(false);

                        int nextI = i + 1;
                        // Wraps around: with 3 controls and focus at index 2, nextI becomes 3 and
                        // is reset to 0.
                        if (nextI == kontrolki.Count) { nextI = 0; }
                        kontrolki.ElementAt(nextI).Value.UstawFokus(true);
                        fokus = kontrolki.ElementAt(nextI).Key;
                        // Recurses to skip controls that cannot take focus. krok counts the
                        // steps, so when all of them are disabled or hidden the walk ends after
                        // one round.
                        if (!Kontrolka(fokus).sterowalna || !Kontrolka(fokus).enabled || Kontrolka(fokus).ukryta)
                        {
                            licznik = 0;
                            if (krok < kontrolki.Count - 1) PrzejdzWDol(krok + 1);
                            return true;
                        }
                        else
                        {
                            // After a successful move, the 10-call delay keeps one held key from
                            // jumping across many controls.
                            licznik = 10;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirror of PrzejdzWDol that walks backwards, with the same skipping of controls that
        /// cannot take focus and the same return values.
        /// </summary>
        public bool PrzejdzWGore(int krok = 0)
        {
            if (!jakas_sterowalna)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < kontrolki.Count; i++)
                {
                    if (kontrolki.ElementAt(i).Value.nazwa == fokus)
                    {
                        kontrolki.ElementAt(i).Value.UstawFokus(false);

                        int nextI = i - 1;
                        // Wraps around: with 4 controls and focus at index 0, nextI becomes -1 and
                        // is set to 3, the last entry.
                        if (nextI == -1) { nextI = kontrolki.Count - 1; }
                        kontrolki.ElementAt(nextI).Value.UstawFokus(true);
                        fokus = kontrolki.ElementAt(nextI).Key;
                        if (!Kontrolka(fokus).sterowalna || !Kontrolka(fokus).enabled || Kontrolka(fokus).ukryta)
                        {
                            // licznik is cleared so that the recursive step, or the next call
                            // after a full fruitless round, is not held back by a delay.
                            licznik = 0;
                            if (krok < kontrolki.Count - 1) PrzejdzWGore(krok + 1);
                            return true;
                        }
                        else
                        {
                            licznik = 10;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public void Sterowanie()
        {
            Random losuj = new Random();
            int a;

            // The delay drops before the keys are checked, so a licznik of 1 lets the keys be read
            // in this same call.
            if (licznik > 0)
            {
                licznik--;
            }

            if (obsluga_klawiatury)
            {
                if (licznik == 0)
                {
                    KeyboardState klawiatura = C_Klawiatura.PobierzKlawiature().Stan();

                    // Down is checked before Up. When Down moves focus, licznik becomes 10, so the
                    // Up check below is skipped in the same call.
                    if (klawiatura.IsKeyDown(Keys.Down))
                    {
                        if (PrzejdzWDol())
                        {
                            // The select sound plays only when the walk found the focused control.
                            a = losuj.Next(0, 2);
                            if (a == 0) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                            if (a == 1) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                            if (a == 2) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                        }
                    }
                }

                if (licznik == 0)
                {
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Up))
                    {
                        if (PrzejdzWGore())
                        {
                            a = losuj.Next(0, 2);
                            if (a == 0) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                            if (a == 1) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                            if (a == 2) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                        }
                    }
                }
            }

            // The mouse check runs on every call, whatever the value of licznik or
            // obsluga_klawiatury. It only considers controls that are sterowalna, enabled, visible
            // and not already focused.
            foreach (KeyValuePair<string, C_Kontrolka> x in kontrolki)
            {
                if (x.Value.sterowalna && x.Value.enabled && (x.Value.nazwa != fokus) && !x.Value.ukryta)
                {
                    // The bounds are strict. For a control at (100,50) with size (80,20), the
                    // cursor must have X from 101 to 179 and Y from 51 to 69 to count as inside.
                    if (C_Mysz.PobierzMysz().Stan().X > x.Value.pozycja.X &&
                        C_Mysz.PobierzMysz().Stan().X < x.Value.pozycja.X + x.Value.wymiar.X &&
                        C_Mysz.PobierzMysz().Stan().Y > x.Value.pozycja.Y &&
                        C_Mysz.PobierzMysz().Stan().Y < x.Value.pozycja.Y + x.Value.wymiar.Y)
                    {
                        // With an empty fokus nothing was focused yet, so nothing loses focus.
                        if (fokus != "") Kontrolka(fokus).UstawFokus(false);
                        fokus = x.Value.nazwa;
                        Kontrolka(fokus).UstawFokus(true);

                        a = losuj.Next(0, 2);
                        if (a == 0) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                        if (a == 1) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                        if (a == 2) { C_Muzyka.PobierzMuzyke().OdtworzDzwiek("select", 1f, 0f); }
                        // Stops after the first hit, so at most one control takes focus per call,
                        // the first in enumeration order.
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Forwards Reset to each control. The focus and licznik of the screen itself are left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            foreach (KeyValuePair<string, C_Kontrolka> x in kontrolki)
            {
                x.Value.Reset();
            }
        }
    }
}
