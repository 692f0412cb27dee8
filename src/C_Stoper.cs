/*
 * A non-interactive control that counts calls to Czynnosc. When the count reaches takt_max it
 * calls the attached callback with the stored parameter. It then either stops or counts again from
 * zero. Reset rearms a stopped timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace DC2
{
    public class C_Stoper : C_Kontrolka
    {
        private int takt;
        private int takt_max;
        private bool petla;
        private bool stop;

        public delegate void szablon_funkcji(int x = 0);
        public event szablon_funkcji funkcja;
        private int parametr;

        public C_Stoper(string nazwa_kontrolki, szablon_funkcji podpieta_funkcja, int parametr_funkcji, int ilosc_taktow, bool wkolko)
            : base(nazwa_kontrolki, Vector2.Zero)
        {
            sterowalna = false;

            petla = wkolko;
            stop = false;
            parametr = parametr_funkcji;
            funkcja = podpieta_funkcja;
            takt = 0;
            takt_max = ilosc_taktow;
        }

        public override void Reset()
        {
            takt = 0;
            stop = false;
        }

        public override void Czynnosc()
        {
            if (!stop)
            {
                takt++;
            }

            // With takt_max 3 the callback runs on the third call; a takt_max of 0 or less is not
            // reached by counting up from 1.
            if (!stop && takt == takt_max)
            {
                funkcja(parametr);
                if (!petla) { this.stop = true; }
                else { takt = 0; }
            }
        }
    }
}
