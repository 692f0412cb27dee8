/*
 * Plays game sounds with a volume and stereo pan derived from where the sound is relative to the
 * camera. A sound can be marked unique, so it plays at most once until Obsluga clears the
 * per-frame record.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace DC2
{
    class C_DzwiekiGry
    {
        Dictionary<string, int> dzwieki;

        public C_DzwiekiGry()
        {
            dzwieki = new Dictionary<string, int>();
        }

        public void Obsluga()
        {
            dzwieki.Clear();
        }

        public void OdtworzDzwiek(string nazwa, Point pozycja, float glosnosc=1f, bool unikalny=false)
        {
            // Unique sounds are recorded by name, and a repeat before the next Obsluga is dropped.
            if (unikalny)
            {
                if (dzwieki.ContainsKey(nazwa)) 
                    return;
                else
                    dzwieki.Add(nazwa, 100);
            }

            // A sound whose X lies within 33 columns of the camera's left edge plays centred at
            // the given volume, whatever its Y.
            if(pozycja.X>=C_Potyczka.PobierzPotyczke().kamera.pozycja.X && pozycja.X <= C_Potyczka.PobierzPotyczke().kamera.pozycja.X + 33) 
                C_Muzyka.PobierzMuzyke().OdtworzDzwiek(nazwa, glosnosc, 0f);
            else
            {
                // Example: with the camera at (0,0) and a sound at (50,12), pan = (50 - 16 - 15) /
                // 100 = 0.19. The distance is 34, minus 10 gives 24, so volume = glosnosc * 0.76.
                int lrposoffset = pozycja.X - (C_Potyczka.PobierzPotyczke().kamera.pozycja.X + 16);
                lrposoffset -= 15;
                if (lrposoffset < -100) lrposoffset = -100;
                if (lrposoffset > 100) lrposoffset = 100;
                int offset = (int)Math.Sqrt(Math.Pow(C_Potyczka.PobierzPotyczke().kamera.pozycja.X + 16 - pozycja.X, 2) + Math.Pow(C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + 12 - pozycja.Y, 2));
                offset -= 10;
                if (offset < 0) offset = 0;
                if (offset > 100) offset = 100;
                offset = 100 - offset;

                C_Muzyka.PobierzMuzyke().OdtworzDzwiek(nazwa, (glosnosc * Math.Abs((float)offset / 100)), ((float)lrposoffset / 100));
            }
        }
    }
}
