/*
 * Draws a small text button whose image and font depend on stan, fokus and enabled, checked in
 * that order. In state 0 it shows an animated frame chosen by klatka and no text. With focus it
 * shows the "_2_0" frame and the text in the "MenuL" font. In every other case it shows the "_1_0"
 * frame and the text in "MenuLD". Texture keys are built as grafika + "/" + grafika + "_row_col".
 * The label is centred horizontally on the width that was read once in the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    public class C_ButtonS : C_But
    {
        public C_ButtonS(string nazwa_kontrolki, Vector2 pozycja_kontrolki, string tekst, szablon_funkcji podpieta_funkcja, int parametr_funkcji=0, bool dziala = true) : base(nazwa_kontrolki, pozycja_kontrolki, tekst, podpieta_funkcja,parametr_funkcji, dziala)
        {
            grafika = "button4";
            // The size is read only from frame "_0_0". Every other frame is drawn at the same
            // position with this width used for centring, so all frames are expected to share its
            // size.
            wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika+"_0_0"].Width;
            wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Height;
        }
        public override void Narysuj(SpriteBatch spriteBatch,int fade)
        {
            if (!ukryta)
            {
                if (stan == 0)
                {
                    // klatka picks the animation column. For example, klatka 2 gives the key
                    // "button4/button4_0_2".
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_" + klatka.ToString()], pozycja, new Color(fade, fade, fade, fade));
                }
                else if (fokus == true)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_2_0"], pozycja, new Color(fade, fade, fade, fade));
                    // The text is centred as x = pozycja.X + wymiar.X/2 - textWidth/2, at scale
                    // 0.7 and 10 px below the top. For example, a 100 px button with 40 px of text
                    // starts the text 30 px in.
                    C_Czcionka.PobierzCzionki().Napisz("MenuL", napis, 0.7f, new Vector2(pozycja.X + wymiar.X / 2 - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuL", napis, 0.7f) / 2, pozycja.Y + 10), spriteBatch, fade);
                }
                else if (enabled == true)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], pozycja, new Color(fade, fade, fade, fade));
                    C_Czcionka.PobierzCzionki().Napisz("MenuLD", napis, 0.7f, new Vector2(pozycja.X + wymiar.X / 2 - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuLD", napis, 0.7f) / 2, pozycja.Y + 10), spriteBatch, fade);
                }
                else
                {
                    // The disabled branch draws the same frame and font as the enabled, unfocused
                    // branch above.
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], pozycja, new Color(fade, fade, fade, fade));
                    C_Czcionka.PobierzCzionki().Napisz("MenuLD", napis, 0.7f, new Vector2(pozycja.X + wymiar.X / 2 - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuLD", napis, 0.7f) / 2, pozycja.Y + 10), spriteBatch, fade);
                }
            }
        }
    }
}
