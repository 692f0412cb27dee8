using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
    //klasa bazowa kontrolki w menu, które mogą być umieszczane na nim i realizować przewidziane dla siebie zachowania
    public abstract class C_Kontrolka
    {
        /// <summary>
        /// Controls with sterowalna false are skipped for player input.
        /// </summary>
        public bool sterowalna;//sterowalna przez gracza (przydatne gdy na ekranie jest np. sto napisów, z których żaden nie może mieć zdolności reagowania na naciśnięcia przycisków, które może mieć na przykład pole edycji)
        public string nazwa;//nazwa kontrolki potrzebna do jej odłowienia z menu
        public Vector2 pozycja;//na ekranie
        public Vector2 wymiar;//wtedy gdy nie wynika bezpośrednio ze strony graficznej kontrolki
        /// <summary>
        /// Marks the control that currently receives input.
        /// </summary>
        protected bool fokus;//czyt. "f_o_k_u_s" na ten przeładowany nie focus
        public bool enabled;
        protected string skrot;//skrót przypisany do kontrolki
        public bool ukryta;

        public C_Kontrolka(string nazwa_kontrolki, Vector2 pozycja_kontrolki)
        {
            nazwa = nazwa_kontrolki;
            pozycja = pozycja_kontrolki;
            fokus = false;
            enabled = true;
            ukryta = false;
            // A zero size on both axes means the size is taken from the control's graphic; any
            // other value overrides it.
            wymiar = new Vector2(0, 0);//jeżeli dalej zostaną 0 na obu osiach to bierze rozmiary ze strony graficznej, w przeciwnym wypadku to co zostanie w wymiarach
        }
        public void UstawFokus(bool stan_fokusa)
        {
            fokus = stan_fokusa;
        }
        //rysowanie grafiki kontrolki na ekranie
        public virtual void Narysuj(SpriteBatch spriteBatch, int fade)
        {

        }
        //logika działania kontrolki
        public virtual int Obsluga()
        {
            return 0;
        }

        public virtual void Czynnosc()
        {

        }
        //resetuje kontrolkę do wartości domyślnej
        public virtual void Reset()
        {
        }
    }
}
