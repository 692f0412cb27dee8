/*
 * A projectile fired by a unit: it starts at the shooter's tile, is aimed at the shooter's current
 * target with a small random offset, and brightens as it travels. Flight, hits and removal come
 * from C_Pocisk.Obsluga.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    class A_Commanderowa : C_Pocisk
    {
        //Natężenie - rośnie z każdą aktualizacją aż do 200
        int natezenie;

        public A_Commanderowa(C_Unit nadawca)
            : base(nadawca.PozycjaP)
        {
            this.natezenie = 0;
            this.UstawSileAtaku(75, 33, 300, 150, 100, 50);
            this.zasieg = 260;
            this.predkosc = 14;

            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
            {
                // Reads the target's position while holding the shared unit dictionary's lock;
                // nadawca.wrog must be a key present in it.
                this.kierunek = Vektor(this.pozycja, C_Potyczka.PobierzPotyczke().jednostki.jednostki[nadawca.wrog].pozycja);
            }

            this.kierunek.X += C_Los.PobierzLos().Losowa() / 8000.0f - 0.04f;
            this.kierunek.Y += C_Los.PobierzLos().Losowa() / 8000.0f - 0.04f;

            this.kolor = nadawca.kolor;
            korekta_grafiki = new Vector2(-2, -16);
        }

        public override void Narysuj(SpriteBatch spriteBatch)
        {
            float obrot;
            obrot = (float)Math.Atan(-this.kierunek.X / this.kierunek.Y);
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Weapons["trsc//trooperowa"], this.pozycja + this.korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), null, new Color(this.natezenie, this.natezenie, this.natezenie, this.natezenie), obrot, new Vector2(), new Vector2(1f, 1f), SpriteEffects.None, 0f);
        }

        private Vector2 Vektor(Vector2 punkt1, Vector2 punkt2)
        {
            double dx = punkt2.X - punkt1.X;
            double dy = punkt2.Y - punkt1.Y;
            double dlugosc = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            // Normalised so each of the predkosc steps per update moves about one pixel; e.g. dx 3
            // and dy 4 give length 5 and the vector (0.6, 0.8).
            return new Vector2((float)(dx / dlugosc), (float)(dy / dlugosc));
        }

        public override void Obsluga()
        {
            // Reaches the cap of 200 after 20 updates; Narysuj uses the value as both grey level
            // and alpha.
            natezenie += 10;
            if (natezenie > 200)
            {
                natezenie = 200;
            }
            base.Obsluga();
        }
    }
}
