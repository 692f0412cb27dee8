/*
 * Copies the local player's perta7 amount into the petra7 money control on the potyczka screen.
 */
using Microsoft.Xna.Framework;

namespace DC2
{
    class C_PanelGry
    {
        public void Odswierz()
        {
            ((C_Money)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("petra7")).kwota = C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].perta7;
        }
    }
}
