/*
 * Fires a projectile from its sender's position toward the unit the sender targets, with a small
 * random spread on the heading. Each update fades the sprite in before the base class handles it,
 * and drawing rotates the sprite to its heading.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
    class A_Reaperowa : C_Pocisk
    {
        private int natezenie;

        public A_Reaperowa(C_Unit nadawca)
            : base(nadawca.PozycjaP)
        {
            natezenie = 0;

            UstawSileAtaku(100, 60, 450, 350, 100, 80);
            zasieg = 110;
            predkosc = 12;
            rozrzut = 0.01f;

            // The shared unit list is locked only while the target at index nadawca.wrog is read.
            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
            {
                kierunek = Vektor(pozycja, C_Potyczka.PobierzPotyczke().jednostki.jednostki[nadawca.wrog].pozycja);
            }
            // Spread example: if Losowa() returns 900, X shifts by 0.01 * (900 - 500) / 1000 =
            // 0.004.
            kierunek.X += rozrzut * (((float)(C_Los.PobierzLos().Losowa() - 500)) / 1000);
            kierunek.Y += rozrzut * (((float)(C_Los.PobierzLos().Losowa() - 500)) / 1000);

            kolor = nadawca.kolor;
            korekta_grafiki = new Vector2(-2, -16);
        }

        public override void Narysuj(SpriteBatch spriteBatch)
        {
            float obrot = (float)(Math.Atan(-kierunek.X / kierunek.Y));
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Weapons["trsc//reaperowa"], pozycja + korekta_grafiki - (C_Potyczka.PobierzPotyczke().kamera.PozycjaV()), null, new Color(natezenie, natezenie, natezenie, natezenie), obrot, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f);
        }

        Vector2 Vektor(Vector2 punkt1, Vector2 punkt2)
        {
            double X = punkt2.X - punkt1.X;
            double Y = punkt2.Y - punkt1.Y;

            // If both points coincide, the length is 0 and both returned components become NaN.
            double dlugosc = Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2));

            return new Vector2((float)(X / dlugosc), (float)(Y / dlugosc));
        }

        public override void Obsluga()
        {
            // The sprite fades in by 25 per update and reaches the 200 cap after eight updates.
            natezenie += 25;
            if (natezenie > 200) natezenie = 200;
            base.Obsluga();
        }
    }
}
