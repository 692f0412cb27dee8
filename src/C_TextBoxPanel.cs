/*
 * Implements a single-line text entry panel that starts hidden, opens when Enter is pressed, and
 * sends its text to an attached callback. Each tick, Czynnosc advances the cursor blink and the
 * Enter cooldown, and opens the panel on Enter. Obsluga then decides from a repeat timer whether a
 * keypress may be taken now, and Obsluga2 applies it. That key is found by ZwrocZnak, which polls
 * the current keyboard state and maps it to at most one character. Typed characters are appended
 * only while the text still fits the panel width. Backspace deletes, and Enter submits the text,
 * clears it and hides the panel again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
    public class C_TextBoxPanel : C_Kontrolka
    {
        //To define a delegate type.
        public delegate void szablon_funkcji(string text = "");

        //This code creates an instance of the delegate type:
       private szablon_funkcji podpieta_funkcja;

        //To define an event:
        public event szablon_funkcji funkcja
        {
            add { this.podpieta_funkcja += value; }
            remove { this.podpieta_funkcja -= value; }
        }
        /// <summary>
        /// Text typed so far. It is cleared on submit and on Reset.
        /// </summary>
        public string napis;
        public string czcionka;
        private float skala;

        /// <summary>
        /// Blink counter cycling through 0..50. The cursor is shown while it is above 25.
        /// </summary>
        private int miganie_kursora;
        /// <summary>
        /// Number of Obsluga calls to wait before another key is accepted: 10 after a character, 7
        /// after Backspace, 20 after a submit.
        /// </summary>
        private int czekaj;
        private string grafika;
        /// <summary>
        /// Character most recently appended, or empty after a tick with no character key down.
        /// Obsluga uses it to tell a held key from a new one.
        /// </summary>
        private string last_znak;

        /// <summary>
        /// Enter cooldown, counted down in Czynnosc. Enter is ignored while it is above 0, so the
        /// press that opens the panel does not also submit it, and vice versa.
        /// </summary>
        private int enter;

        public C_TextBoxPanel(string nazwa_kontrolki, Vector2 pozycja_kontrolki, string rodzaj_czcionki, szablon_funkcji podpieta_funkcja, float skala_czcionki = 1.0f)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            this.sterowalna = true;
            this.napis = "";
            this.czcionka = rodzaj_czcionki;
            this.skala = skala_czcionki; 
            this.podpieta_funkcja = podpieta_funkcja;

            this.miganie_kursora = 0;
            this.czekaj = 0;
            this.last_znak = "";

            this.grafika = "panel";

            this.enter = 10;

            this.ukryta = true;
            // Usable text width is the panel texture width minus 200. For example, a 600-pixel
            // texture allows 400 pixels of text, and Obsluga2 checks against this value.
            this.wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika].Width - 200;
            this.wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika].Height;
        }

        /// <summary>
        /// Returns the panel to its initial state: hidden, empty, and with the Enter cooldown
        /// rearmed.
        /// </summary>
        public override void Reset()
        {
            this.ukryta = true;
            this.enter = 10;
            this.napis = "";
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!this.ukryta)
            {
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika], this.pozycja, new Color(fade, fade, fade, fade));

                if (this.fokus)
                {
                    // During the second half of each blink cycle an extra Ą character is drawn
                    // after the text. The text starts 5 pixels right and 7 down from the panel's
                    // corner.
                    if (this.miganie_kursora <= 25)
                    {
                        C_Czcionka.PobierzCzionki().Napisz(this.czcionka, this.napis, skala, this.pozycja + new Vector2(5, 7), spriteBatch, fade, -1);
                    }
                    else
                    {
                        C_Czcionka.PobierzCzionki().Napisz(this.czcionka, this.napis + "Ą", skala, this.pozycja + new Vector2(5, 7), spriteBatch, fade, -1);
                    }
                }
                else
                {
                    C_Czcionka.PobierzCzionki().Napisz(this.czcionka, this.napis, skala, this.pozycja + new Vector2(5, 7), spriteBatch, fade, -1);
                }
            }
        }

        public override int Obsluga()
        {
            if (this.czekaj > 0)
            {
                this.czekaj--;
            }
            // A held key repeats once the timer reaches 0, while a different key is accepted as
            // soon as the timer is 5 or less. For example, after typing a, czekaj is 10. Holding a
            // adds another a 10 calls later, but pressing b adds it after 5 calls.
            if ((this.czekaj == 0 && this.last_znak == this.ZwrocZnak()) || (this.czekaj <= 5 && this.last_znak != this.ZwrocZnak()))
            {
                // Input is applied only while the panel is visible. The method always returns 0.
                if (!ukryta) this.Obsluga2();
            }
            return 0;
        }

        /// <summary>
        /// Each check overwrites result, so when several mapped keys are down the last one in code
        /// order wins. For example, A and M together give m, and Space beats any letter. Returns an
        /// empty string when no mapped key is down.
        /// </summary>
        private string ZwrocZnak()
        {
            
                string result = "";

                // Without Shift the digit row gives digits. With Shift it gives the symbols
                // printed above them.
                if (!C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) && !C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift))
            {
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D0)) result = "0";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D1)) result = "1";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D2)) result = "2";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D3)) result = "3";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D4)) result = "4";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D5)) result = "5";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D6)) result = "6";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D7)) result = "7";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D8)) result = "8";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D9)) result = "9";
            }

                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) || C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift))
                {
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D0)) result = ")";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D1)) result = "!";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D2)) result = "@";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D3)) result = "#";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D4)) result = "$";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D5)) result = "%";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D6)) result = "^";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D7)) result = "&";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D8)) result = "*";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D9)) result = "(";
                }
               
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Q)) result = "q";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.W)) result = "w";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.E)) result = "e";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.R)) result = "r";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.T)) result = "t";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Y)) result = "y";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.U)) result = "u";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.I)) result = "i";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.O)) result = "o";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.P)) result = "p";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.A)) result = "a";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.S)) result = "s";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D)) result = "d";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.F)) result = "f";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.G)) result = "g";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.H)) result = "h";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.J)) result = "j";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.K)) result = "k";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.L)) result = "l";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Z)) result = "z";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.X)) result = "x";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.C)) result = "c";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.V)) result = "v";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.B)) result = "b";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.N)) result = "n";
                            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.M)) result = "m";
                              if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Space)) result = " ";
                              // Punctuation keys follow the same Shift split as the digit row.
                              if (!C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) && !C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift))
                {
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemMinus)) result = "-";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPlus)) result = "=";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemOpenBrackets)) result = "[";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemCloseBrackets)) result = "]";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPipe)) result = "\\";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemTilde)) result = "`";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemQuotes)) result = "'";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemSemicolon)) result = ";";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemComma)) result = ",";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPeriod)) result = ".";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemQuestion)) result = "/";

                }
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) || C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift))
                {
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemMinus)) result = "_";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPlus)) result = "+";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemOpenBrackets)) result = "{";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemCloseBrackets)) result = "}";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPipe)) result = "|";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemTilde)) result = "~";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemQuotes)) result = "\"";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemSemicolon)) result = ":";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemComma)) result = "<";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPeriod)) result = ">";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemQuestion)) result = "?";

                }
                // Shift uppercases letters at the end. It has no effect on digits or symbols, and
                // applying it twice when both Shift keys are down changes nothing.
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift)) result = result.ToUpper();
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift)) result = result.ToUpper();
            
            
            return result;
        }

        private void Obsluga2()
        {
            string t = this.ZwrocZnak();
            // Enter and Backspace are handled only in a tick where no character key is down.
            if (t.Length == 0)
            {
                // Clearing the last character makes a held Backspace count as the same key, so
                // it repeats only after its full delay.
                this.last_znak = "";
                // Submitting requires an attached callback and an expired Enter cooldown. With
                // text present, the callback receives it before the text is cleared, and czekaj =
                // 20 delays further input. With empty text the panel just closes.
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Enter) && this.podpieta_funkcja != null && enter == 0)
                {
                    if (this.napis.Length > 0)
                    {
                        this.podpieta_funkcja(this.napis);

                        this.napis = "";
                        this.czekaj = 20;
                        this.ukryta = true;
                        this.enter = 10;
                    }
                    else 
                    {
                        this.ukryta = true;
                        this.enter = 10;
                    }
                }
                 if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Back) && this.napis.Length > 0)
                {
                    // Removes one character per accepted press, and czekaj = 7 sets the repeat
                    // rate while Backspace is held.
                    this.napis = this.napis.Substring(0, this.napis.Length - 1);
                    this.czekaj = 7;
                }
            }
            else
            {
                // A character that would push the text past wymiar.X is dropped. In that case
                // czekaj and last_znak stay unchanged.
                if (C_Czcionka.PobierzCzionki().PodajDlugoscNapisu(this.czcionka, this.napis + t, this.skala) <= this.wymiar.X)
                {
                    this.napis = this.napis + t;
                    this.last_znak = t;
                    czekaj = 10;
                }
            }
        }

        public override void Czynnosc()
        {
            // The counter wraps from 51 back to 0, so one blink cycle lasts 51 calls.
            this.miganie_kursora++;
            if (this.miganie_kursora > 50)
            {
                this.miganie_kursora = 0;
            }
            if (this.enter > 0) this.enter--;
            if (this.enter == 0)
            {
                // Enter opens the panel only while it is hidden and the cooldown has expired. It
                // gives the panel focus, points the potyczka screen's fokus at textpanel, and
                // rearms the cooldown so the same press is not read as a submit.
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Enter) && ukryta)
                {
                    this.enter = 10;
                    this.ukryta = false;
                    this.fokus = true;
                    Game1.PobierzGame().menu.Ekran("potyczka").fokus = "textpanel";
                }
            }
        }
    }
}
