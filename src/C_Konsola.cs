using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    /// <summary>
    /// Konsola komunikatów rysowana w lewym górnym rogu ekranu; najnowszy wpis jest na dole, a
    /// wpisy z czasem zanikają. Wpisy mogą przychodzić z wątków sieci, więc lista jest blokowana.
    /// </summary>
    public class C_Konsola
    {
        protected static C_Konsola instance;
        private C_WpisP[] wpisy;
        public const int ilosc_wpisow = 30;

        public static C_Konsola PobierzKonsole()
        {
            if (instance == null) instance = new C_Konsola();

            return instance;
        }

        private C_Konsola()
        {
            wpisy = new C_WpisP[ilosc_wpisow];
            for (int i = 0; i < ilosc_wpisow; i++)
            {
                wpisy[i] = new C_WpisP();
                wpisy[i].fade = 0;
            }
        }

        /// <summary>
        /// Przesuwa wpisy o jeden w górę, najstarszy wypada, nowy trafia na ostatnie miejsce.
        /// </summary>
        public void DodajWpis(string tresc)
        {
            lock (wpisy)
            {
                for (int i = 0; i < ilosc_wpisow - 1; i++)
                {
                    wpisy[i].tresc = wpisy[i + 1].tresc;
                    wpisy[i].fade = wpisy[i + 1].fade;
                }
                wpisy[ilosc_wpisow - 1].tresc = tresc;
                wpisy[ilosc_wpisow - 1].fade = 255;
            }
        }

        public void Wyczysc()
        {
            lock (wpisy)
            {
                for (int i = 0; i < ilosc_wpisow; i++)
                {
                    wpisy[i].tresc = "";
                    wpisy[i].fade = 0;
                }
            }
        }

        /// <summary>
        /// Zanikanie wpisów, jak w C_ChatPanel: około 8 sekund od pełnej jasności do zera.
        /// </summary>
        public void Obsluga()
        {
            lock (wpisy)
            {
                for (int i = 0; i < ilosc_wpisow; i++)
                {
                    if (wpisy[i].fade > 0) wpisy[i].fade -= 0.5f;
                    if (wpisy[i].fade < 0) wpisy[i].fade = 0;
                }
            }
        }

        public void Narysuj(SpriteBatch spriteBatch)
        {
            lock (wpisy)
            {
                for (int i = 0; i < ilosc_wpisow; i++)
                {
                    if (wpisy[i].fade > 0)
                        C_Czcionka.PobierzCzionki().Napisz("FontP2", wpisy[i].tresc, 0.75f, new Vector2(10, 10 + 16 * i), spriteBatch, (int)wpisy[i].fade);
                }
            }
        }
    }
}
