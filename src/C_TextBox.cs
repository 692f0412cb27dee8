/*
 * Implements a single-line text input control. Obsluga reads the shared C_Klawiatura state, turns
 * the held keys into one character through ZwrocZnak, and lets Obsluga2 append it, delete with
 * Backspace or submit with Enter. The czekaj countdown and last_znak throttle how fast a held key
 * repeats. Czynnosc advances a blink counter, and Narysuj uses it to show a cursor glyph after the
 * text. Only the state last refreshed on the C_Klawiatura singleton is seen, so its OdswierzStan
 * must run before Obsluga for new keys to register.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;


namespace DC2
{
    public class C_TextBox:C_Kontrolka
    {
        


        /// <summary>
        /// Callback signature for submitted text; it receives the whole entered string when Enter
        /// is handled.
        /// </summary>
        public delegate void szablon_funkcji(string text = "");
        private szablon_funkcji podpieta_funkcja;
        /// <summary>
        /// Custom accessors add to and remove from the same private delegate that the constructor
        /// fills, so a function passed to the constructor and event subscribers form one chain,
        /// invoked together on Enter.
        /// </summary>
        public event szablon_funkcji funkcja
        {
            add { podpieta_funkcja += value; }
            remove { podpieta_funkcja -= value; }
        }
        /// <summary>
        /// Public and settable from outside; the width limit is checked only when a typed character
        /// is appended, not when this field is assigned directly.
        /// </summary>
        public string napis=""; //tekst wprowadzony w textboksie
        public String czcionka; //jakiej czcionki używa textbox
        private float skala; //skala czcionek

        /// <summary>
        /// Number of Obsluga calls left before input is accepted again: set to 10 after a
        /// character, 7 after Backspace and 20 after Enter, then counted down by one per call.
        /// </summary>
        private int czekaj; //czekanie aby uniknąć automatycznej repetycji przycisków
        /// <summary>
        /// Holds the last appended character, or empty once no character key is down, so Obsluga
        /// can tell a held key from a newly pressed one.
        /// </summary>
        private String last_znak; //ostatnio wpisany znak


        /// <summary>
        /// Only the X component of the size is used here, as the maximum rendered width of the
        /// text.
        /// </summary>
        public C_TextBox(string nazwa_kontrolki, Vector2 pozycja_kontrolki, Vector2 rozmiar_kontrolki, string tekst, string rodzaj_czcionki, szablon_funkcji podpieta_funkcja = null, float skala_czcionki = 1) : base(nazwa_kontrolki, pozycja_kontrolki)
        { 
            sterowalna = true; 
            napis = tekst; 
            czcionka = rodzaj_czcionki; //nazwa czcionki
            skala = skala_czcionki; 
            wymiar = rozmiar_kontrolki; 
            this.podpieta_funkcja = podpieta_funkcja;

            

            czekaj = 0;
            last_znak = "";

        }


        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            //ze względu na brak mozliwości dopisania kursora po znakach wczesniejszych( bo sa dodawane od strony lewej textboxa) używam kolejnego znaku traktowanego jako kursor
            //jesli fokus jest ustawiony na textbox
            if (fokus)
            {
                // miganie_kursora runs 0..50 through Czynnosc; values 0 to 25 draw plain text and
                // 26 to 50 add the cursor, so the cursor is visible for just under half of each
                // cycle.
                if (miganie_kursora <= 25)
                {
                    C_Czcionka.PobierzCzionki().Napisz(czcionka, napis, skala, pozycja, spriteBatch, fade);
                }
                else
                {
                    // The extra character is only drawn, never stored in napis, so it always
                    // appears right after the last typed character.
                    C_Czcionka.PobierzCzionki().Napisz(czcionka, napis + "Ą", skala, pozycja, spriteBatch, fade); //kursor
                }
            }
            else //jak nie
            {
                C_Czcionka.PobierzCzionki().Napisz(czcionka, napis, skala, pozycja, spriteBatch, fade);
            }

        }

        /// <summary>
        /// obsluga klawiatury - dopisywanie do pola tekstowego
        /// </summary>
        public override int Obsluga()
        {
            // Counts down once per call and stops at zero.
            if (czekaj > 0)
            {
                czekaj--;
            }

            // && binds tighter than ||: the same character as before (a held key, or no key at
            // all) waits for czekaj to reach 0, while a different character is accepted once
            // czekaj is 5 or less. Example: typing a sets czekaj to 10, so held a repeats after 10
            // calls, but pressing b is accepted after 5. Backspace alone yields an empty character
            // equal to the reset last_znak, so it repeats every 7 calls.
            if (czekaj == 0 && last_znak == ZwrocZnak() || czekaj <= 5 && last_znak != ZwrocZnak()) //drugi warunek, gdy wpiszemy raz i puscimy wykona sie ponownie (wystepuje gdy nie mozemy poczekac tyle) i poczeka dopiero za czwarta akcje (ale wykona dla pierwsza).
            {
                Obsluga2();
            }

            // The return value is always 0.
            return 0;
        }

        /// <summary>
        /// Zwraca znak odebrany z klawiatury (zwraca pusty napis jesli nie wcisnieto znaku)
        /// </summary>
        private string ZwrocZnak()
        {
            // Each matching check below overwrites z, so when several keys are held the one
            // checked last wins, e.g. A and M held together give m.
            string z = "";

            //- cyfry do pol liczbowych
            if ((C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) == true || C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift) == true) == false)
            {
                // Digits are mapped only while neither Shift is down; with Shift the block below
                // maps them to symbols instead.
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D0) == true)
                    z = "0";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D1) == true)
                    z = "1";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D2) == true)
                    z = "2";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D3) == true)
                    z = "3";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D4) == true)
                    z = "4";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D5) == true)
                    z = "5";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D6) == true)
                    z = "6";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D7) == true)
                    z = "7";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D8) == true)
                    z = "8";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D9) == true)
                    z = "9";
            }
                // Shifted digits give the symbols of a US layout, e.g. Shift+2 gives @.
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) == true || C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift) == true)
                {
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D0) == true)
                        z = ")";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D1) == true)
                        z = "!";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D2) == true)
                        z = "@";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D3) == true)
                        z = "#";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D4) == true)
                        z = "$";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D5) == true)
                        z = "%";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D6) == true)
                        z = "^";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D7) == true)
                        z = "&";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D8) == true)
                        z = "*";
                    if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D9) == true)
                        z = "(";
                }

            //- litery małe i duże dla pol np. zloty, komentarz
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Q) == true)
                z = "q";
            // Letters, like Q above, are always produced lowercase here; the Shift checks at the
            // end turn them uppercase.
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.W) == true)
                z = "w";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.E) == true)
                z = "e";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.R) == true)
                z = "r";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.T) == true)
                z = "t";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Y) == true)
                z = "y";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.U) == true)
                z = "u";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.I) == true)
                z = "i";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.O) == true)
                z = "o";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.P) == true)
                z = "p";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.A) == true)
                z = "a";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.S) == true)
                z = "s";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.D) == true)
                z = "d";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.F) == true)
                z = "f";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.G) == true)
                z = "g";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.H) == true)
                z = "h";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.J) == true)
                z = "j";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.K) == true)
                z = "k";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.L) == true)
                z = "l";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Z) == true)
                z = "z";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.X) == true)
                z = "x";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.C) == true)
                z = "c";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.V) == true)
                z = "v";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.B) == true)
                z = "b";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.N) == true)
                z = "n";
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.M) == true)
                z = "m";

            //- spacja
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Space) == true)
                z = " ";

            //- reszta znaków
            if ((C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) == true || C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift) == true) == false)
            {
                // Unshifted punctuation keys, mapped by their Oem key codes.
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemMinus) == true)
                    z = "-";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPlus) == true)
                    z = "=";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemOpenBrackets) == true)
                    z = "[";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemCloseBrackets) == true)
                    z = "]";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPipe) == true)
                    z = "\\";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemTilde) == true)
                    z = "`";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemQuotes) == true)
                    z = "'";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemSemicolon) == true)
                    z = ";";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemComma) == true)
                    z = ",";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPeriod) == true)
                    z = ".";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemQuestion) == true)
                    z = "/";
            }

            //shift + reszta znaków
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) == true || C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift) == true)
            {
                // Shifted punctuation keys; these override the letter and space results only if
                // held at the same time.
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemMinus) == true)
                    z = "_";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPlus) == true)
                    z = "+";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemOpenBrackets) == true)
                    z = "{";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemCloseBrackets) == true)
                    z = "}";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPipe) == true)
                    z = "|";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemTilde) == true)
                    z = "~";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemQuotes) == true)
                    z = "\"";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemSemicolon) == true)
                    z = ":";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemComma) == true)
                    z = "<";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemPeriod) == true)
                    z = ">";
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.OemQuestion) == true)
                    z = "?";
            }

            //wielka litera dla pisanych liter (pisanych z otudsem a nie z shiftem, bo jest managment dla shiftowych).
            
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.LeftShift) == true)
                z = z.ToUpper();
            // ToUpper changes only letters, so Shift+Q gives Q while an already chosen symbol such
            // as ! stays as it is; running it for both Shift keys has the same result as running
            // it once.
            if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.RightShift) == true)
                z = z.ToUpper();
            
            // An empty string means no mapped character key is down; Enter and Backspace are not
            // mapped here and are handled by Obsluga2.
            return z;
        }

        /// <summary>
        /// Druga obsługa klawiatury. dopisywanie do pola tekstowego - reaguje na wcisniete przyciski z klawiatury
        /// </summary>
        private void Obsluga2()
        {
            // Reads the keyboard again rather than reusing the value Obsluga compared, which comes
            // from the same stored state and so gives the same character.
            string z = ZwrocZnak();

            // No character key: last_znak is cleared so the next key pressed counts as new, then
            // Enter and Backspace are checked.
            if (z.Length == 0)
            {
                last_znak = "";
                // Enter submits only when a callback exists and the text is not empty; the
                // callback receives the text before it is cleared.
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Enter) == true && podpieta_funkcja != null && napis.Length > 0)
                {
                    podpieta_funkcja(napis);
                    napis = "";
                    // If Backspace is held together with Enter, the emptied text fails the length
                    // check below, so nothing more is deleted.
                    czekaj = 20; //nie trzeba za dlugo czekac, bo czekanie wymagalo przycisku enter - wystepowanie wyjatkow.
                }
                //- backspace - usuwanie znaków
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Back) == true && napis.Length > 0)
                {
                    // Removes one trailing character; czekaj of 7 sets the repeat rate while
                    // Backspace stays held.
                    napis = napis.Substring(0, napis.Length - 1);
                    czekaj = 7;
                }
            }
            else
                if (C_Czcionka.PobierzCzionki().PodajDlugoscNapisu(czcionka, napis + z, skala) <= wymiar.X)
                {
                    // Reached only when the measured width of the text plus the new character is
                    // at most wymiar.X; otherwise the character is dropped and czekaj and
                    // last_znak stay unchanged.
                    napis = napis + z;
                    last_znak = z;
                    // Starts the repeat delay used by Obsluga for this character.
                    czekaj = 10;
                }
        }

        /// <summary>
        /// Blink counter, shared by Czynnosc, which advances it, and Narysuj, which reads it.
        /// </summary>
        int miganie_kursora = 0; //licznik, ktory nadaje migniecie kursora
        public override void Czynnosc()
        {
            miganie_kursora++;
            // Wraps after 50, so the counter visits 0 to 50 and a full blink cycle lasts 51 calls.
            if (miganie_kursora > 50)
            {
                miganie_kursora = 0;
            }
        }
    }
}
