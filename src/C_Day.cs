/*
 * Draws the current skirmish day, read from C_Potyczka on every draw, as three digit sprites from
 * the interface days folder.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    public class C_Day : C_Kontrolka
    {
        public int dzien;

        public C_Day(string nazwa_kontrolki, Vector2 pozycja_kontrolki) : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            sterowalna = false;
            dzien = 0;
        }
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            dzien = C_Potyczka.PobierzPotyczke().dzien;
            string nr = "" + dzien;
            // Pads the number to three characters. Day 7 becomes 007 because both checks add a
            // zero, and day 42 becomes 042.
            if (dzien < 100)
            {
                nr = "0" + nr;
            }
            if (dzien < 10)
            {
                nr = "0" + nr;
            }
            if (!ukryta)
            {
                for(int i=0;i<3;i++)
                {
                    // Each digit is looked up by its character, and the digits sit 13 pixels apart
                    // (i * 12 + i).
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["days//" + nr[i]], pozycja + new Vector2((i * 12 + i), 0), new Color(fade, fade, fade, fade));
                }
            }
        }
    }
}
