using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    //Kontrolka używająca czcionki Font2, służąca do przewijania Startowisk
    public class C_Location : C_Label
    {
        //Numer startowiska
        public int lokacja;
        //Startowisko oryginalne, do resetu w edytorze map
        private int lokacja_oryginalna;

        //Konstruktor
        public C_Location(string nazwa_kontrolki, Vector2 pozycja_kontrolki, int startowisko)
            : base(nazwa_kontrolki, pozycja_kontrolki, startowisko.ToString(), "Font2", 0.7f)
        {
            Ustaw(startowisko);
            // Saved after Ustaw so Reset returns to the starting number.
            lokacja_oryginalna = lokacja;
        }

        //Przesuwa startowisko w kierunku dodatnim lub ujemnym
        //Przenaczona dla białego paska startowisk
        //Zapętlenie pomiędzy 1 a 8
        public void Przewin(int kierunek = 1)
        {
            //w lewo
            if (kierunek == 0)
            {
                // Wraps 1 down to 8 and 8 up to 1; any kierunek other than 0 or 1 leaves the
                // number unchanged.
                lokacja--;
                if(lokacja <= 0)
                {
                    lokacja = 8;
                }
            }

            //w prawo
            if (kierunek == 1)
            {
                lokacja++;
                if(lokacja>=9)
                {
                    lokacja = 1;
                }
            }
            this.napis = lokacja.ToString();
        }

        //Ustaw listerę na wybranej pozycji
        //Przystosowana na białe paski startowisk
        public void Ustaw(int numer)
        {
            lokacja = numer;
            this.napis = lokacja.ToString();
        }

        //Reset startowisk
        public override void Reset()
        {
            this.Ustaw(this.lokacja_oryginalna);
        }
    }
}
