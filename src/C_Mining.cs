/*
 * Draws the local player's przyrost value as four glyph images: the letter p followed by the
 * number padded to three digits. Each glyph texture is looked up as mining// plus one character of
 * that string.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    public class C_Mining : C_Kontrolka
    {
        public int przyrost;
        public C_Mining(string nazwa_kontrolki, Vector2 pozycja_kontrolki)
            : base(nazwa_kontrolki,pozycja_kontrolki)
        {
            this.sterowalna = false;
            this.przyrost = 0;
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            this.przyrost = C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].przyrost;
            string licznik = this.przyrost.ToString();
            // Zero-pads to three digits: 7 becomes 007, 42 becomes 042, and the string drawn is
            // p007.
            if (this.przyrost < 100) licznik = "0" + licznik;
            if (this.przyrost < 10) licznik = "0" + licznik;
            licznik = "p" + licznik;
            if (!this.ukryta)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Glyphs are spaced 13 pixels apart, i * 12 + i. The fade is applied to all
                    // four colour channels.
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["mining//" + licznik[i]], this.pozycja + new Vector2(i * 12 + i, 0), new Color(fade, fade, fade, fade));
                }
            }
        }
    }
}
