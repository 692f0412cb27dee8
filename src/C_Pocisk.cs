using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    //Ogólny szablon dla pocisków - broni jednostek
    abstract class C_Pocisk
    {
        //Czy usunąć pocisk?
        public bool do_usuniecia;
        //Pozycja pocisku
        public Vector2 pozycja;
        //Korekta grafiki
        protected Vector2 korekta_grafiki;
        //Kolor nadany pociskowi         
        public int kolor;
        //Zasięg - ilość pól jaką jeszcze może przebyć w pociśnięciu podczas ataku
        public int zasieg;
        //Siła ataku [bud, budH, pie, pieH, poj, pojH], bud = przeciw budynkom itp.
        public int[] atak;
        //Rozrzut pocisku
        public float rozrzut;
        //Kierunek, w którym leci pocisk
        public Vector2 kierunek;
        //Predkosc pocisku - ile pól przechodzi w jednej aktualizacji
        public int predkosc;
        //PozycjaP pocisku
        public Point PozycjaP;

        /// <summary>
        /// Starts at the centre of the given cell, inert: no range, speed, direction or damage
        /// until a subclass sets them.
        /// </summary>
        public C_Pocisk(Point pozycja_pocisku)
        {
            do_usuniecia = false;
            PozycjaP = pozycja_pocisku;
            pozycja = new Vector2(pozycja_pocisku.X * 32 + 16, pozycja_pocisku.Y * 32 + 16);
            kolor = -1;
            zasieg = 0;
            this.UstawSileAtaku(0, 0, 0, 0, 0, 0);
            kierunek = Vector2.Zero;
            predkosc = 0;
        }

        public void UstawSileAtaku(int bud, int budH, int pie, int pieH, int poj, int pojH)
        {
            // Sized by the armour enum so the target's pancerz value can index it directly; the
            // enum must keep at least six values in this order.
            atak = new int[Enum.GetValues(typeof(E_PancerzJednostki)).Length];
            atak[0] = bud;
            atak[1] = budH;
            atak[2] = pie;
            atak[3] = pieH;
            atak[4] = poj;
            atak[5] = pojH;
        }

        public virtual void Narysuj(SpriteBatch spriteBatch)
        {

        }

        /// <summary>
        /// Range is used up before moving, so a shot still makes its last move on the update where
        /// range reaches 0 and may hit during it.
        /// </summary>
        public virtual void Obsluga()
        {
            zasieg -= predkosc;
            if (zasieg <= 0)
            {
                UsunMnie();
            }
            // Moves one direction step per predkosc and checks the cell after each, so fast shots
            // do not skip over units.
            for (int i = 0; i < predkosc; i++)
            {
                this.pozycja += this.kierunek;
                this.PozycjaP.X = (int)(pozycja.X / 32f);
                this.PozycjaP.Y = (int)(pozycja.Y / 32f);

                // Friendly and neutral units are flown through; only an enemy with hp above 0
                // stops the shot.
                if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(PozycjaP) != -1)
                {
                    //kolor, a potem hp jednostki, na której znajduje się pocisk
                    int cecha_jednostki;
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                    {
                        cecha_jednostki = C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(PozycjaP)].kolor;
                    }

                    // cecha_jednostki holds the colour first, then is reused for the hp.
                    if (C_Potyczka.PobierzPotyczke().jednostki.Relacja(cecha_jednostki, this.kolor) == E_Relacja.Wrog)
                    {
                        lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                        {
                            cecha_jednostki = C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(PozycjaP)].hp;
                        }

                        if (cecha_jednostki > 0)
                        {
                            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                            {
                                C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(PozycjaP)].ZostalaZaatakowana(true);
                                // Damage depends on the target's armour type, e.g. against pojH
                                // armour an A_Commanderowa deals 50.
                                C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(PozycjaP)].hp -= this.atak[(int)C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(PozycjaP)].pancerz];
                            }
                            // A shot hits at most one unit, then is flagged for removal.
                            UsunMnie();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only flags the shot; removal from the list happens elsewhere.
        /// </summary>
        public void UsunMnie()
        {
            do_usuniecia = true;
        }
    }
}
