/*
 * A menu button that draws itself from the "button2" interface textures and sizes itself from that
 * set's "_0_0" frame. Narysuj picks one texture from stan, fokus and klatka, and in the non-zero
 * states prints the caption centred horizontally. The fade value is applied to all four colour
 * channels, so the same call fades both the texture and the text.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace DC2
{
    public class C_ButtonM : C_But
    {
        public C_ButtonM(String nazwa_kontrolki, Vector2 pozycja_kontrolki, String tekst, szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, Boolean dziala = true)
            : base(nazwa_kontrolki, pozycja_kontrolki, tekst, podpieta_funkcja, parametr_funkcji, dziala)
        {
            grafika = "button2";
            // Width and height come from the "_0_0" frame. Narysuj then uses wymiar.X to centre
            // the caption, so the size must be known before the first draw.
            wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Width;
            wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Height;
        }
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                // In state 0 only the animation frame "_0_" + klatka is drawn, with no caption.
                // Every other stan value falls through to the focus branches below.
                if (stan == 0)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_" + klatka], pozycja, new Color(fade, fade, fade, fade));
                }
                else
                {
                    // A focused button uses the "_2_0" texture and the "MenuL" font. The caption x
                    // is pozycja.X + wymiar.X / 2 − textWidth / 2, so for a 200-wide button and a
                    // 80-wide text it starts 60 pixels in. It sits 13 pixels below the top.
                    if (fokus)
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_2_0"], pozycja, new Color(fade, fade, fade, fade));
                        C_Czcionka.PobierzCzionki().Napisz("MenuL", napis, 0.85f, new Vector2(pozycja.X + wymiar.X / 2 - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuL", napis, 0.85f) / 2, pozycja.Y + 13), spriteBatch, fade);
                    }
                    else
                    {
                        // Without focus, both branches draw the "_1_0" texture with the "MenuLD"
                        // font, using the same centring as the focused case.
                        if (enabled)
                        {
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], pozycja, new Color(fade, fade, fade, fade));
                            C_Czcionka.PobierzCzionki().Napisz("MenuLD", napis, 0.85f, new Vector2(pozycja.X + wymiar.X / 2 - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuLD", napis, 0.85f) / 2, pozycja.Y + 13), spriteBatch, fade);
                        }
                        else
                        {
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], pozycja, new Color(fade, fade, fade, fade));
                            C_Czcionka.PobierzCzionki().Napisz("MenuLD", napis, 0.85f, new Vector2(pozycja.X + wymiar.X / 2 - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuLD", napis, 0.85f) / 2, pozycja.Y + 13), spriteBatch, fade);
                        }
                    }
                }
            }
        }
    }
}
