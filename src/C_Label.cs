using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    //Kontrolka służąca do wyświetlania napisów
    public class C_Label : C_Kontrolka
    {
        /// <summary>
        /// Public so other code can change the text, as the unit selection does with "opis".
        /// </summary>
        public String napis;
        //Czcionka, którą będzie używał label (standardowe: FontPX dla współrzędnych, Font2 dla ogłoszeń/walki i przy okazji dolne przyciski, i jeszcze chyba Font1)
        public string czcionka;

        //Skala wielkości czcionki, gdy nie podamy - zwykła
        private float skala;

        //Konstruktor
        public C_Label(string nazwa_kontrolki, Vector2 pozycja_kontrolki, string tekst, string rodzaj_czcionki, float skala_czcionki = 1.0f)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            this.sterowalna = false;
            this.napis = tekst;
            this.czcionka = rodzaj_czcionki;
            this.skala = skala_czcionki;
        }

        //Funkcja wyświetlająca etykietę
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            // Hidden labels are not drawn.
            if (!ukryta)
                C_Czcionka.PobierzCzionki().Napisz(czcionka, napis, skala, pozycja, spriteBatch, fade);
        }
    }
}
