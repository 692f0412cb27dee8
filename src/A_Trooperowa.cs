/*
 * Defines a projectile fired by a unit. It starts at the sender's PozycjaP and flies along a
 * unit-length direction toward the unit keyed by the sender's wrog in the shared unit dictionary,
 * with a small random tilt. Obsluga raises the drawing intensity on each call before handing
 * movement to the base class, and Narysuj rotates the sprite to match the direction.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    class A_Trooperowa : C_Pocisk
    {
        int natezenie;

        public A_Trooperowa(C_Unit nadawca) : base(nadawca.PozycjaP)
        {
            natezenie = 0;
            // typlekki, typciezki, typnormalny, typgranatowy, typlotniczy, typmorski
            UstawSileAtaku(50, 25, 100, 75, 50, 20);
            zasieg = 230;
            predkosc = 16;
            rozrzut = 0.005f;
            Vector2 cel;
            // The unit dictionary is read under its own lock, as the other code here does before
            // reading it.
            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                cel = C_Potyczka.PobierzPotyczke().jednostki.jednostki[nadawca.wrog].pozycja;
            kierunek = Vektor(pozycja, cel);
            kierunek.X += rozrzut * ((C_Los.PobierzLos().Losowa() - 500) / 1000f);
            kierunek.Y += rozrzut * ((C_Los.PobierzLos().Losowa() - 500) / 1000f);
            kolor = nadawca.kolor;
            korekta_grafiki = new Vector2(-2, -16);
        }


        public override void Narysuj(SpriteBatch spriteBatch)
        {
            // For kierunek (1, 1)/√2 this gives Atan(-1), or -π/4; for (0, 1) it gives 0.
            float kat = (float)Math.Atan(-kierunek.X / kierunek.Y);
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Weapons["trsc//trooperowa"], pozycja + korekta_grafiki- C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), null, new Color(natezenie, natezenie, natezenie, natezenie), kat, new Vector2(0.0f, 0.0f), new Vector2(1.0f), SpriteEffects.None, 0);
        }

        private Vector2 Vektor(Vector2 punkt1, Vector2 punkt2)
        {
            double dx = punkt2.X - punkt1.X;
            double dy = punkt2.Y - punkt1.Y;
            double dlugosc = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            return new Vector2((float)(dx / dlugosc), (float)(dy / dlugosc));
        }


        public override void Obsluga()
        {
            // ewentualna gra swiatlem w trakcie lotu, np. wzrost jasnosci
            natezenie += 5;
            // Rising by 5 per call from 0, the intensity reaches the cap of 150 after 30 calls.
            if (natezenie > 150) natezenie = 150;

            base.Obsluga();
        }


    }
}
