/*
 * Shows a frame-by-frame interface animation that takes no input. Czynnosc advances the frame
 * counter on a tick divider, and Narysuj draws the current frame from the interface texture
 * container, mirrored if asked. Reset restarts the animation, from a random frame again if the
 * constructor asked for one. Frame N is looked up as grafiki/grafiki_N, so the texture set must
 * follow that naming.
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
    public class C_Animacja : C_Kontrolka
    {
        string grafiki;
        int klatka;
        int ilosc_klatek;
        int skok_max;
        int skok;
        bool petla;
        bool stop;
        bool lustrzanie;
        bool losowany_poczatek;


        public C_Animacja(string nazwa_kontrolki, Vector2 pozycja_kontrolki, string grafika, int ilosc, int szybkosc, bool wkolko, int klatka_start = 0, bool odbicie_poziome = false, bool wylosuj_start = false) : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            sterowalna = false;
            grafiki = grafika;
            klatka = klatka_start;
            skok_max = szybkosc;
            skok = 0;
            petla = wkolko;
            stop = false;
            ilosc_klatek = ilosc;
            lustrzanie = odbicie_poziome;
            losowany_poczatek = wylosuj_start;
            if (wylosuj_start)
            {
                Random rnd = new Random();
                // Random.Next has an exclusive upper bound, so the start falls in 0 to
                // ilosc_klatek - 2.
                klatka = rnd.Next(ilosc_klatek - 1);
            }
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if(!ukryta)
            {
                string grafika = grafiki + "/" + grafiki + "_" + klatka;
                // Setting all four colour channels to fade dims the frame and lowers its alpha
                // together. A value of 255 draws it unchanged.
                if(lustrzanie == false) spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika], pozycja, new Color(fade, fade, fade, fade));
                else
                {
                    // The source and destination rectangles both cover the whole texture, so
                    // SpriteEffects.FlipHorizontally is the only difference from the plain draw.
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika], new Rectangle((int)pozycja.X, (int)pozycja.Y, C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika].Width, C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika].Height), new Rectangle(0, 0, C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika].Width, C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika].Height), new Color(fade, fade, fade, fade), 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                }
            }
        }
        public override int Obsluga()
        {
            return 0;
        }
        public override void Reset()
        {
            klatka = 0;
            skok = 0;
            stop = false;
            if (losowany_poczatek)
            {
                Random rnd = new Random();
                klatka = rnd.Next(ilosc_klatek - 1);
            }
        }
        public override void Czynnosc()
        {
            // While stopped, skok is not incremented and stays at the 0 it was reset to.
            if (!stop) skok++;
            if (skok == skok_max)
            {
                skok = 0;
                klatka++;
                // Frames run from 0 to ilosc_klatek inclusive. With ilosc 3 and szybkosc 2, frames
                // 0, 1, 2 and 3 each last two ticks, and then a looping animation wraps to 0.
                if (klatka > ilosc_klatek)
                {
                    klatka = 0;
                }
                // A one-shot animation halts on frame ilosc_klatek and stays drawn there.
                if (petla == false && klatka == ilosc_klatek)
                {
                    stop = true;
                }
            }
        }
    }
}
