/*
 * Adds two panel buttons to the potyczka screen and handles their clicks. Klik with 1 hides this
 * panel and both buttons and shows zakladka3; Klik with 2 shuts down networking and closes the
 * game.
 */
using Microsoft.Xna.Framework;

namespace DC2
{
    public class C_zakladka3E : C_Kontrolka
    {
        public C_zakladka3E(Vector2 pozycja_kontrolki) : base("zakladka3e", pozycja_kontrolki)
        {
            sterowalna = false;
            // The buttons are added to the screen rather than to this control, offset by (4,27)
            // and (94,27) from its position; Ukryj and Pokaz find them again by the names
            // b_exit_no and b_exit_yes.
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_exit_no", 0, pozycja + new Vector2(4, 27), "no", "No", new C_But.szablon_funkcji(Klik), 0, 1, true));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_exit_yes", 0, pozycja + new Vector2(94, 27), "yes", "Yes", new C_But.szablon_funkcji(Klik), 0, 2, true));
        }

        private void Klik(int i = 0)
        {
            if (i == 1)
            {
                Ukryj();
                ((C_zakladka3)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3")).Pokaz();
            }

            if (i == 2)
            {
                // Client and server are each closed if active, before Zamknij.
                if (C_Siec.PobierzSiec().czy_klient) C_Siec.PobierzSiec().klient.ZamknijKlienta();
                if (C_Siec.PobierzSiec().czy_serwer) C_Siec.PobierzSiec().serwer.ZamknijSerwer();
                Game1.PobierzGame().Zamknij();
            }
        }

        public override void Reset()
        {
        }

        public void Ukryj()
        {
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exit_no")).ukryta = true;
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exit_yes")).ukryta = true;

            ukryta = true;
        }

        public void Pokaz()
        {
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exit_no")).ukryta = false;
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exit_yes")).ukryta = false;

            ukryta = false;
        }
    }
}
