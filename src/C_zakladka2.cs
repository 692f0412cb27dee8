using Microsoft.Xna.Framework;

namespace DC2
{
    /// <summary>
    /// Research tab. The code names no research button, order or cost, so the tab holds no
    /// controls; Pokaz and Ukryj only set its visibility.
    /// </summary>
    public class C_zakladka2 : C_Kontrolka
    {
        public C_zakladka2(Vector2 pozycja_kontrolki) : base("zakladka2", pozycja_kontrolki)
        {
            sterowalna = false;
        }

        /// <summary>
        /// Empty override so a reset leaves the tab's visibility as it is.
        /// </summary>
        public override void Reset()
        {
        }

        public void Ukryj()
        {
            ukryta = true;
        }

        public void Pokaz()
        {
            ukryta = false;
        }
    }
}
