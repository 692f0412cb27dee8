/*
 * Tracks which map tile sits at the top-left of the view and scrolls it one tile at a time, from
 * the arrow keys or from the mouse touching a screen edge. A short cooldown separates steps. Moves
 * are clamped so that a 33 by 24 tile window stays inside the map size held by the current
 * skirmish. PozycjaV turns the tile position into a pixel offset that units subtract when drawing.
 * CzyDoRysowania tells callers whether a tile is near enough to the view to draw. The mouse cursor
 * direction is updated on every Poruszanie call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
    class C_Kamera
    {
        /// <summary>
        /// This is a tile coordinate, not pixels. It is the map tile shown in the view's top-left
        /// corner.
        /// </summary>
        public Point pozycja;
        /// <summary>
        /// The number of Poruszanie calls left before another scroll step is allowed. Every move
        /// sets it back to interwal_max.
        /// </summary>
        private int interwal_przewijania;
        private int interwal_max;

        public C_Kamera()
        {
            pozycja = new Point(0, 0);
            interwal_przewijania = 0;
            // With 3, a held key moves one tile every third call. The move sets 3, and the next
            // three calls count it down 2, 1, 0, moving again on the third.
            interwal_max = 3;
        }

        public Vector2 PozycjaV()
        {
            // Each tile is 32 pixels. For example, tile (5,2) becomes (160,64).
            return new Vector2(pozycja.X * 32, pozycja.Y * 32);
        }
        public bool CzyDoRysowania(Point wsp)
        {
            // Accepts X from pozycja.X-1 to pozycja.X+34 and Y from pozycja.Y-1 to pozycja.Y+25,
            // inclusive. That is the 33x24 window plus a margin of tiles on each side.
            if (wsp.X >= pozycja.X - 1 && wsp.X <= pozycja.X + 34 && wsp.Y >= pozycja.Y - 1 && wsp.Y <= pozycja.Y + 25)
                return true;
            else
                return false;
        }
        public void Poruszanie()
        {
            // The cooldown is decremented before the check, so a step can fire on the very call
            // where the counter reaches zero.
            if (interwal_przewijania > 0) interwal_przewijania--;
            if (interwal_przewijania == 0)
            {
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Up)) WGore();
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Down)) WDol();
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Left)) WLewo();
                if (C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown(Keys.Right)) WPrawo();
                // Keys and mouse edges are checked independently. Opposite inputs in one call,
                // such as Left and Right together, both run and cancel out unless one of them is
                // clamped.
                if (C_Mysz.PobierzMysz().Stan().X <= 1) WLewo();
                if (C_Mysz.PobierzMysz().Stan().X >= 1279) WPrawo();
                if (C_Mysz.PobierzMysz().Stan().Y <= 1) WGore();
                if (C_Mysz.PobierzMysz().Stan().Y >= 767) WDol();
            }
            // The cursor direction is set on every call, even while scrolling is on cooldown.
            UstawKursor();
        }
        private void UstawKursor()
        {
            if (C_Mysz.PobierzMysz().Stan().X <= 1) C_Mysz.PobierzMysz().UstawKierunek(6);
            if (C_Mysz.PobierzMysz().Stan().X >= 1279) C_Mysz.PobierzMysz().UstawKierunek(2);
            if (C_Mysz.PobierzMysz().Stan().Y <= 1) C_Mysz.PobierzMysz().UstawKierunek(0);
            if (C_Mysz.PobierzMysz().Stan().Y >= 767) C_Mysz.PobierzMysz().UstawKierunek(4);
            // The corner checks run after the single-edge checks, so they override them. For
            // example, at mouse (0,0) the direction is set to 6, then 0, then finally 7.
            if (C_Mysz.PobierzMysz().Stan().X <= 1 && C_Mysz.PobierzMysz().Stan().Y <= 1) C_Mysz.PobierzMysz().UstawKierunek(7);
            if (C_Mysz.PobierzMysz().Stan().X >= 1279 && C_Mysz.PobierzMysz().Stan().Y <= 1) C_Mysz.PobierzMysz().UstawKierunek(1);
            if (C_Mysz.PobierzMysz().Stan().X <= 1 && C_Mysz.PobierzMysz().Stan().Y >= 767) C_Mysz.PobierzMysz().UstawKierunek(5);
            if (C_Mysz.PobierzMysz().Stan().X >= 1279 && C_Mysz.PobierzMysz().Stan().Y >= 767) C_Mysz.PobierzMysz().UstawKierunek(3);
        }
        private void WLewo()
        {
            if (pozycja.X > 0) pozycja.X--;
            // The cooldown is reset even when the clamp blocks the move, so holding a key at the
            // map edge still paces the checks.
            interwal_przewijania = interwal_max;
        }
        private void WPrawo()
        {
            // Keeps pozycja.X + 33 within the map width. With a width of 50, X stops at 17.
            if (pozycja.X + 33 < C_Potyczka.PobierzPotyczke().mapa.wymiar.X) pozycja.X++;
            interwal_przewijania = interwal_max;
        }
        private void WGore()
        {
            if (pozycja.Y > 0) pozycja.Y--;
            interwal_przewijania = interwal_max;
        }
        private void WDol()
        {
            if (pozycja.Y + 24 < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y) pozycja.Y++;
            interwal_przewijania = interwal_max;
        }
        public void Ustaw(Point nowa_pozycja)
        {
            // Centres the view on the given tile by moving back 16 columns and 12 rows, then
            // clamps. The lower bounds are applied before the upper ones. On a map narrower than
            // 33 tiles, X therefore ends at width - 33, which is below zero.
            pozycja.X = nowa_pozycja.X - 16;
            pozycja.Y = nowa_pozycja.Y - 12;
            if (pozycja.X < 0) pozycja.X = 0;
            if (pozycja.Y < 0) pozycja.Y = 0;
            if (pozycja.X + 33 > C_Potyczka.PobierzPotyczke().mapa.wymiar.X)
                pozycja.X = C_Potyczka.PobierzPotyczke().mapa.wymiar.X - 33;
            if (pozycja.Y + 24 > C_Potyczka.PobierzPotyczke().mapa.wymiar.Y)
                pozycja.Y = C_Potyczka.PobierzPotyczke().mapa.wymiar.Y - 24;
        }
    }
}
