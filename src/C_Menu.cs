/*
 * Keeps a set of named screens, one of them current, and cross-fades from the previous screen to
 * the current one. ZmienEkran starts a transition by setting the outgoing screen's fade to 255 and
 * the incoming one's to 0. Odswierz then moves both fades toward their ends on each call, and
 * WatekNarysuj draws whichever screens still have a nonzero fade. Sterowanie passes input handling
 * and processing to the current screen only.
 */
using System.Collections;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;
using System.Threading;

namespace DC2
{
    public class C_Menu
    {
        private SpriteBatch powierzchnia;
        /// <summary>
        /// Screens keyed by name. Hashtable returns null for an unknown key, so a wrong name yields
        /// null and any call made on the result throws NullReferenceException.
        /// </summary>
        private Hashtable ekrany;
        public string aktualnyekran;
        private string poprzedniekran;
        /// <summary>
        /// Fade levels in the range 0..255, passed to the screens as the draw alpha. A screen whose
        /// level is 0 is skipped entirely, so nothing is drawn before the first Odswierz call.
        /// </summary>
        private int fadein;
        private int fadeout;

        //konstruktory
        public C_Menu(SpriteBatch spriteBatch)
        {
            this.powierzchnia = spriteBatch;
            this.ekrany = new Hashtable();
            this.aktualnyekran = "";
            this.poprzedniekran = "";
            this.fadein = 0;
            this.fadeout = 0;
        }
        //-------------------------------------

        public void DodajEkran(string nazwa, C_Ekran nowy_ekran)
        {
            // A duplicate name is ignored and the first screen under that name is kept. Only the
            // first screen ever added becomes current automatically.
            if (!this.ekrany.ContainsKey(nazwa))
            {
                this.ekrany.Add(nazwa, nowy_ekran);

                if (this.aktualnyekran == "")
                {
                    this.aktualnyekran = nazwa;
                }
            }
        }

        public C_Ekran this[string nazwa]
        {
            get
            {
                return this.Ekran(nazwa);
            }
        }

        public C_Ekran Ekran(string nazwa)
        {
            return (C_Ekran)this.ekrany[nazwa];
        }

        public void Narysuj()
        {
            Stopwatch debug = new Stopwatch();
            debug.Restart();

            // Drawing runs on the calling thread: the graphics device accepts draws only from the
            // thread that runs Game.Draw. The stopwatch measures the whole of it.
            WatekNarysuj();
            // Records the elapsed milliseconds of the whole draw under the key menu.narysuj.
            Game1.PobierzGame().debuging.Pomiar("menu.narysuj", debug.ElapsedMilliseconds.ToString());
        }

        public void WatekNarysuj()
        {
            if ((this.poprzedniekran != "") && (this.fadeout != 0)) 
            {
                this.Ekran(this.poprzedniekran).Narysuj(this.powierzchnia, this.fadeout);   //przerysuj poprzedni ekran
            }

            if (this.fadein != 0)
            {
                this.Ekran(this.aktualnyekran).Narysuj(this.powierzchnia, this.fadein);  //przerysuj obecny ekran
            }
        }

        public void Sterowanie()
        {
            this.Ekran(this.aktualnyekran).Sterowanie();
            this.Ekran(this.aktualnyekran).Obsluga();
        }

        public void ZmienEkran(string nazwa_ekranu,bool reset=true)
        {
            // The outgoing screen gets licznik = 20 before it is replaced as current.
            this.Ekran(this.aktualnyekran).licznik = 20;
            this.poprzedniekran = this.aktualnyekran;
            this.aktualnyekran = nazwa_ekranu;
            this.fadein = 0;
            this.fadeout = 255;
            // Reset runs after the switch, so it acts on the incoming screen, not the outgoing
            // one.
            if (reset)
                this.Ekran(this.aktualnyekran).Reset();
        }

        public void Odswierz()
        {
            // Each call moves both fades by 10 and then clamps them. For example, fadeout goes
            // 255, 245, … 5 and reaches 0 on the 26th call. On that same call fadein goes from 250
            // to 255.
            if (this.fadeout > 0)
            {
                this.fadeout = this.fadeout - 10;
            }
            if (this.fadeout < 0)
            {
                this.fadeout = 0;
            }

            if (this.fadein < 255)
            {
                this.fadein = this.fadein + 10;
            }
            if (this.fadein > 255)
            {
                this.fadein = 255;
            }
        }
    }
}
