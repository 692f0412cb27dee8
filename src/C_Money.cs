/*
 * Draws an amount as six digit images, one texture per character looked up under "money//", spaced
 * 25 pixels apart and tinted by fade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    //Kontrolka wyświetlająca cyfrowo stan konta gracza
    public class C_Money : C_Kontrolka
    {
        //Ilość wyświetlanych pieniędzy
        public int kwota;

        //Konstruktor
        public C_Money(string nazwa_kontrolki, Vector2 pozycja_kontrolki, int kasa)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            this.sterowalna = false;
            this.kwota = kasa;
        }

        //Funkcja rysująca pieniądze
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            // Each check below adds one leading zero, padding amounts from 0 to 999999 to six
            // characters; e.g. 4321 passes the first two checks and becomes "004321".
            string napis = kwota.ToString();
            if (kwota < 100000)
            {
                napis = "0" + napis;
            }
            if (kwota < 10000)
            {
                napis = "0" + napis;
            }
            if (kwota < 1000)
            {
                napis = "0" + napis;
            }
            if (kwota < 100)
            {
                napis = "0" + napis;
            }
            if (kwota < 10)
            {
                napis = "0" + napis;
            }

            if (!this.ukryta)
            {
                // Reads exactly six characters of the padded string; step a is placed a*24 + a,
                // that is 25a pixels, to the right.
                for (int a = 0; a < 6; a++)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["money//" + napis[a]], this.pozycja + new Vector2(a * 24 + a, 0), new Color(fade, fade, fade, fade));
                }
            }
        }
    }
}
