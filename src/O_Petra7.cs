/*
 * A resource deposit that cycles between refilling and erupting. In stan 0 it counts down, then
 * refills and erupts. In stan 1 it flickers and can be mined through Wydobyj. When emptied it
 * either restarts the countdown or, once its allowed eruptions are used, stops for good in stan 2.
 * Obsluga advances this cycle on each call. Narysuj draws only while erupting, with brightness
 * natezenie. Klikniety writes the remaining size and the amount per extraction into the "opis"
 * label.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    class O_Petra7 : C_Obiekt
    {
        public int stan;            //0 brakpetry,1 erupcja,2 zniszczony
        /// <summary>
        /// The amount the deposit refills to at the start of each eruption.
        /// </summary>
        private int wielkosc_max;
        public int wielkosc;
        /// <summary>
        /// The amount each Wydobyj call takes while enough remains.
        /// </summary>
        public int nasycenie;
        private int czas_odnowy_max;
        private int czas_odnowy;
        private int wahanie;
        /// <summary>
        /// -1 means unlimited eruptions. Any other value is decremented on each depletion, and the
        /// deposit stops when it reaches zero.
        /// </summary>
        private int ilosc_erupcji;
        private int animacja;
        /// <summary>
        /// Brightness and alpha used when drawing, held within 0..255.
        /// </summary>
        private int natezenie;
        /// <summary>
        /// Starts false, so the first flicker step falls.
        /// </summary>
        private bool narasta;

        public O_Petra7(Point pozycja_obiektu, int wielkosc_zloza, int wysokosc_wydobycia, int czas_odnawiania_teraz, int czas_odnawiania, int czas_plus_minus,
            int ilosc_wzbudzen)
            : base(pozycja_obiektu)
        {
            korekta_grafiki = new Vector2(-40, -42);
            stan = 0;
            wielkosc_max = wielkosc_zloza;
            wielkosc = wielkosc_zloza;
            nasycenie = wysokosc_wydobycia;
            czas_odnowy_max = czas_odnawiania;
            czas_odnowy = czas_odnawiania_teraz;
            wahanie = czas_plus_minus;
            ilosc_erupcji = ilosc_wzbudzen;
            natezenie = 128;
            animacja = 10;
            typ = E_TypObiektu.Zloze;
        }
        public override void Obsluga()
        {
            Random los = new Random();
            if (stan == 0)
            {
                //jeśli złoże ma stan 0 czyli jest odnawiane to odlicza
                czas_odnowy--;
                // The countdown starts from czas_odnawiania_teraz. A value of 0 or below makes the
                // deposit erupt on the first call.
                if (czas_odnowy <= 0)
                {
                    //po zakończeniu odnawiania
                    stan = 1;
                    wielkosc = wielkosc_max;
                    natezenie = 128;
                    C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("petra7\\erupt", PozycjaP, 1.0f, true);
                }
            }
            // This is not else-if, so a deposit that refilled in this call also runs the eruption
            // step in the same call.
            if (stan == 1)
            {
                // animacja starts at 10, so the first flicker happens after 10 eruption calls and
                // later ones every 6. It is not reset on refill.
                animacja--;
                if (animacja == 0)
                {
                    animacja = 6;
                    if (narasta)
                    {
                        // Random.Next(3,10) gives 3 to 9. For example, the starting 128 falls
                        // below 175 on the first step and jumps to 200. From then on brightness
                        // rises to the 255 cap, falls, and jumps back to 200 whenever it drops
                        // below 175.
                        natezenie += los.Next(3, 10);
                        if (natezenie >= 255)
                        {
                            natezenie = 255;
                            narasta = false;
                        }
                    }
                    else
                    {
                        natezenie -= los.Next(3, 10);
                        if (natezenie < 175)
                        {
                            natezenie = 200;
                            narasta = true;
                        }
                    }

                }
                // Depletion is only noticed here. The state change follows the Wydobyj that
                // emptied the deposit on the next Obsluga call.
                if (wielkosc <= 0)
                {
                    //złoże wyczerpane
                    if (ilosc_erupcji != -1)
                    {
                        // With ilosc_erupcji 3, the third depletion reaches 0 and sets stan 2,
                        // giving three eruptions in total. A starting value of 0 becomes -1 on the
                        // first depletion and is then treated as unlimited.
                        ilosc_erupcji--;
                        if (ilosc_erupcji == 0)
                        {
                            //koniec odnawiania bo już nie wolno
                            stan = 2;
                        }
                        else
                        {
                            stan = 0;
                            czas_odnowy = czas_odnowy_max;
                            C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("petra7\\ventpoo", PozycjaP, 1.0f, true); 
                        }
                    }
                    else
                    {
                        stan = 0;
                        czas_odnowy = czas_odnowy_max;
                        C_Potyczka.PobierzPotyczke().dzwiekigry.OdtworzDzwiek("petra7\\ventpoo", PozycjaP, 1.0f, true); 
                    }
                }
            }
        }
        public override void Narysuj(SpriteBatch spriteBatch)
        {
            if (stan == 1)
            {
                //brak animacji, rysujemy prosto
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["petra7//petra7_1"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), new Color(natezenie, natezenie, natezenie, natezenie));
            }
        }
        /// <summary>
        /// Takes nasycenie while more than that remains, otherwise the rest, whatever the stan. For
        /// example, with wielkosc 25 and nasycenie 10 the calls return 10, 10, 5, then 0.
        /// </summary>
        public int Wydobyj()
        {
            if (wielkosc <= 0)
            {
                wielkosc = 0;
                return 0;
            }
            else if (nasycenie < wielkosc)
            {
                wielkosc -= nasycenie;
                return nasycenie;
            }
            else
            {
                int tmp = wielkosc;
                wielkosc = 0;
                return tmp;
            }
        }
        public override void Klikniety()
        {
            // Shows "remaining/per-extraction" only while erupting. In any other state the label
            // is cleared.
            if (stan == 1)
                ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = "Petra7 " + wielkosc + "/" + nasycenie;
            else
                ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = "";
        }
    }
}
