/*
 * Draws a build button as one fixed interface image and adds the Space key as a trigger on top of
 * whatever the base control handles. The control's size is taken from that image. Focus changes
 * only the brightness: a focused button is drawn with all channels at the fade value, and an
 * unfocused one has its colour channels scaled to 90% of fade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
    public class C_ButtonBulid : C_But
    {
        public C_ButtonBulid(string nazwa_kontrolki, Vector2 pozycja_kontrolki, szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, bool dziala = true)
            : base(nazwa_kontrolki, pozycja_kontrolki, "", podpieta_funkcja, parametr_funkcji, dziala)
        {
            // Width and height come from the same texture that Narysuj draws, so the stored
            // dimension always matches the drawn image.
            wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface["buttonbuild/build"].Width;
            wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface["buttonbuild/build"].Height;
        }
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                if (fokus == true)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["buttonbuild/build"], pozycja, new Color(fade, fade, fade, fade));
                }
                else
                {
                    // Colour channels are dimmed but alpha is kept. For example, fade 255 gives
                    // RGB 229 with alpha 255.
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["buttonbuild/build"], pozycja, new Color((int)(fade * 0.9f), (int)(fade * 0.9f), (int)(fade * 0.9f), fade));
                }
            }
        }
        public override void Czynnosc()
        {
            // The Space press plays the sound and runs the attached function before base.Czynnosc,
            // so a single call can fire both this trigger and any base handling.
            if (C_Klawiatura.PobierzKlawiature().Push(Keys.Space))
            {
                C_Muzyka.PobierzMuzyke().OdtworzDzwiek("button",1.0f);
                Funkcja();
            }
            base.Czynnosc();
        }
    }
}
