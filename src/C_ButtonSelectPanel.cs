/*
 * Draws a tab selector button and, while it has focus and the mouse is over it, copies its
 * description into the skirmish screen's "opis" label; clicks go to the attached function through
 * the base C_But. It is drawn at full brightness while selected or focused and dimmed otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    /// <summary>
    /// Przycisk wyboru zakładki nad panelem bocznym; kliknięcie wywołuje podpiętą funkcję z jej
    /// parametrem (C_Zakladki.PokazZakladke), która ustawia wybrana. Rozmiar bierze z grafiki
    /// "select/select_" + numer.
    /// </summary>
    public class C_ButtonSelectPanel : C_But
    {
        /// <summary>
        /// Set at construction only for button number 1; after that it is changed from outside, as
        /// the tab switching in the tests shows.
        /// </summary>
        public bool wybrana;

        public C_ButtonSelectPanel(string nazwa_kontrolki, Vector2 pozycja_kontrolki, int numer, string opis, C_But.szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, bool dziala = true)
            : base(nazwa_kontrolki, pozycja_kontrolki, "", podpieta_funkcja, parametr_funkcji, dziala, false)
        {
            grafika = "select/select_" + numer;
            napis = opis;
            // Na starcie widoczna jest zakładka 1 (C_Zakladki), więc jej przycisk startuje wybrany.
            wybrana = numer == 1;
            // The hit area comes from the texture's size, so the hover test in Czynnosc matches
            // the drawn image; the key built above has to exist in Grafiki_Interface.
            wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika].Width;
            wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika].Height;
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                if (wybrana || fokus)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika], pozycja, new Color(fade, fade, fade, fade));
                }
                else
                {
                    // RGB is scaled to 90% of fade while alpha stays at fade; for fade 255 the
                    // colour is (229, 229, 229, 255), since 255 * 0.9 = 229.5 truncates.
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika], pozycja, new Color((int)(fade * 0.9f), (int)(fade * 0.9f), (int)(fade * 0.9f), fade));
                }
            }
        }

        public override void Czynnosc()
        {
            // Both edges count, so a button 100 pixels wide answers from pozycja.X to pozycja.X +
            // 100. Only the label text is set here; nothing in this method puts it back when the
            // mouse leaves.
            if (fokus && !ukryta &&
                C_Mysz.PobierzMysz().Stan().X >= pozycja.X && C_Mysz.PobierzMysz().Stan().X <= pozycja.X + wymiar.X &&
                C_Mysz.PobierzMysz().Stan().Y >= pozycja.Y && C_Mysz.PobierzMysz().Stan().Y <= pozycja.Y + wymiar.Y)
                ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = napis;
        }
    }
}
