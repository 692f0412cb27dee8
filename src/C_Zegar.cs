/*
 * Draws a clock picture for the skirmish's current hour. On each draw it copies godzina from
 * C_Potyczka and looks up the interface texture "zegar/zegar_" followed by that number. A texture
 * must therefore exist for every hour value the skirmish holds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    public class C_Zegar : C_Kontrolka
    {
        private int godzina;

        public C_Zegar(string nazwa_kontrolki, Vector2 pozycja_kontrolki)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            sterowalna = false;

            godzina = 0;
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                godzina = C_Potyczka.PobierzPotyczke().godzina;
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["zegar/zegar_" + godzina.ToString()], pozycja, new Color(fade, fade, fade, fade));
            }
        }
    }
}
