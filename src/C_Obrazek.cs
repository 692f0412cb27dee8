/*
 * Draws a named interface texture at the control's position, taking the texture from the shared
 * C_Zasoby resources by its string key. The control is marked as not steerable, and drawing is
 * skipped while it is hidden.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    public class C_Obrazek : C_Kontrolka //klasa odpowiedzialna za kontrolki z obrazkiem
    {
        private String grafika; //obrazek, ktory ma byc narysowany

        public C_Obrazek(string nazwa_kontrolki, Vector2 pozycja_kontrolki, String obrazek) : base(nazwa_kontrolki, pozycja_kontrolki)
        { 
            sterowalna = false;
            grafika = obrazek;
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (ukryta == false)
            {
                
                // Every colour channel and the alpha get the same fade value, so the image dims
                // and turns transparent together.
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika], pozycja, new Color(fade, fade, fade, fade));
            }
        }
    }
}
