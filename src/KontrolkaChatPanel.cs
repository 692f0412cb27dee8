/*
 * Keeps the last five chat lines, each with its own colour and a brightness that drops on every
 * Czynnosc call. DodajWpis shifts older rows up and writes the new line into the last row at full
 * brightness. Narysuj draws the rows oldest first, and Wyczysc blanks text and colour.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2 {
    /// <summary>
    /// One chat row: its text, a number appended to "FontP" to choose the font, and a brightness
    /// running from 255 down to 0.
    /// </summary>
    class C_WpisP {
        public int kolor;
        public string tresc;
        public float fade;

        public C_WpisP() {
            kolor = 0;
            tresc = "";
            fade = 255;
        }

        public C_WpisP(string tekst, int jaki_kolor) {
            tresc = tekst;
            kolor = jaki_kolor;
            fade = 255;
        }
    }



    public class C_ChatPanel : C_Kontrolka {
        private C_WpisP[] wpisy;


        public C_ChatPanel(string nazwa_kontrolki, Vector2 pozycja_kontrolki) : base(nazwa_kontrolki, pozycja_kontrolki) {
            sterowalna = false;

            // Five rows are preallocated and never replaced; Przewin copies field values between
            // them, so each row object stays in its place.
            wpisy = new C_WpisP[5];
            for (int i = 0; i <= 4; i++) {
                wpisy[i] = new C_WpisP();
            }
        }

        // przewijanie wpisów w polu
        private void Przewin() {
            // Copies rows 1..4 into 0..3 and drops row 0. Row 4 is left as a copy of row 3 until
            // DodajWpis overwrites it.
            for (int i = 0; i <= 4 - 1; i++) {
                wpisy[i].tresc = wpisy[i + 1].tresc;
                wpisy[i].kolor = wpisy[i + 1].kolor;
                wpisy[i].fade = wpisy[i + 1].fade;
            }
        }

        // wyczyszczenie okna z wpisów
        public void Wyczysc() {
            // Only text and colour are cleared; each row's fade keeps its value.
            for (int x = 0; x <= 4; x++) {
                wpisy[x].tresc = "";
                wpisy[x].kolor = 0;
            }
        }

        // dodaluj wpis na panel
        public void DodajWpis(string tresc, int kolor) {
            Przewin();

            // zapisanie nowej wartości w tablicy
            wpisy[4].tresc = tresc;
            wpisy[4].kolor = kolor;
            wpisy[4].fade = 255;

            //dźwięk nowej wiadomości
            C_Muzyka.PobierzMuzyke().OdtworzDzwiek("msg");
        }

        // metoda wykonywana cyklicznie
        public override void Czynnosc() {
            // zanikanie wiadomości na czacie
            for (int i = 0; i <= 4; i++) {
                // The five loops overlap, so row i loses (5 - i)/64 per call. The newest row 4
                // loses 1/64 and takes 16320 calls to fall from 255 to 0; row 0 loses 5/64 and
                // takes 3264. The steps are exact binary fractions, so fade stops at exactly 0.
                if (wpisy[i].fade > 00) {
                    wpisy[i].fade = wpisy[i].fade - 0.015625f;
                }
            }
            for (int i = 0; i <= 3; i++) {
                if (wpisy[i].fade > 0) {
                    wpisy[i].fade = wpisy[i].fade - 0.015625f;
                }
            }
            for (int i = 0; i <= 2; i++) {
                if (wpisy[i].fade > 0) {
                    wpisy[i].fade = wpisy[i].fade - 0.015625f;
                }
            }
            for (int i = 0; i <= 1; i++) {
                if (wpisy[i].fade > 0) {
                    wpisy[i].fade = wpisy[i].fade - 0.015625f;
                }
            }
            for (int i = 0; i <= 0; i++) {
                if (wpisy[i].fade > 0) {
                    wpisy[i].fade = wpisy[i].fade - 0.015625f;
                }
            }
        }

        // rysowanie obiektów
        public override void Narysuj(SpriteBatch spriteBatch, int fade) {

            //panel wyświetlania wiadomości na czacie
            for (int i = 0; i <= 4; i++) {
                // Rows are 20 pixels apart, oldest at the top and newest at pozycja plus 80. Each
                // row uses its own fade rounded to an int rather than the fade argument.
                C_Czcionka.PobierzCzionki().Napisz("FontP" + wpisy[i].kolor, wpisy[i].tresc, 0.75f, pozycja + new Vector2(0, 20 * i), spriteBatch, Convert.ToInt32(wpisy[i].fade));
            }
        }
    }
}
