using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    //Label, który będzie zawijał wyświetlany tekst
    public class C_LabelBox : C_Kontrolka
    {
        //Publiczne dla dynamicznych tekstów
        public String napis;
        //Czcionka, którą będzie używał label (standardowe: FontPX dla współrzędnych, Font2 dla ogłoszeń/walki i przy okazji dolne przyciski, i jeszcze chyba Font1)
        public string czcionka;

        //Skala czcionki, gdy nie podamy - zwykła
        private float skala;

        //Konstruktor
        public C_LabelBox(string nazwa_kontrolki, Vector2 pozycja_kontrolki, Vector2 wymiary_pola, string tekst, string rodzaj_czcionki, float skala_czcionki = 1.0f)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            this.sterowalna = false;
            this.napis = tekst;
            this.czcionka = rodzaj_czcionki;
            this.wymiar = wymiary_pola;
            this.skala = skala_czcionki;
        }

        //Funkcja wyświetlająca etykietę
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            // Unlike C_Label this ignores ukryta and always draws, wrapping text inside wymiar.
            C_Czcionka.PobierzCzionki().NapiszZawijajac(czcionka, napis, skala, pozycja, wymiar, spriteBatch, fade);
        }
    }
}
