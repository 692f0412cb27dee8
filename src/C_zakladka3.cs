/*
 * A panel tab on the "potyczka" screen. It creates one exit icon button and registers it on that
 * screen, and switches between itself and the "zakladka3e" control. Klik with parameter 1 hides
 * this tab and its button and shows the other tab. Schowaj and Pokaz change the button's
 * visibility together with the tab's, and Ukryj hides both tabs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    public class C_zakladka3 : C_Kontrolka
    {
        public C_zakladka3(Vector2 pozycja_kontrolki) : base("zakladka3", pozycja_kontrolki)
        {
            sterowalna = false;
            // The button is registered under the name "b_exit", which Schowaj and Pokaz look up
            // later, so the two names must stay the same.
            C_ButtonIconPanel b = new C_ButtonIconPanel("b_exit", 0, pozycja + new Vector2(4, 2 + 25), "exit", "EXIT Game", Klik, 0, 1, true);
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(b);
        }
        private void Klik(int i = 0)
        {
            // Only parameter value 1 acts. Any other value does nothing.
            if (i == 1)
            {
                Schowaj();
                ((C_zakladka3E)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3e")).Pokaz();
            }
        }
        /// <summary>
        /// This tab has no state to reset.
        /// </summary>
        public override void Reset()
        {
            
        }
        /// <summary>
        /// Unlike Schowaj, this also hides the "zakladka3e" tab.
        /// </summary>
        public void Ukryj()
        {
            Schowaj();
            ((C_zakladka3E)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3e")).Ukryj();
        }
        public void Schowaj()
        {
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exit")).ukryta = true;
            ukryta = true;
        }
        public void Pokaz()
        {
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exit")).ukryta = false;
            ukryta = false;
        }
    }
}
