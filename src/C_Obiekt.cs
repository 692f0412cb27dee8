/*
 * Base for objects placed on a skirmish tile grid: the constructor takes tile coordinates and
 * stores them together with the pixel centre of that tile, and subclasses override Narysuj,
 * Obsluga and Klikniety. WZasieguWzroku checks the given player's fog-of-war map at the object's
 * tile.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    class C_Obiekt
    {
        //--Zmienne--

        public Vector2 pozycja;
        protected Vector2 korekta_grafiki;
        public Point PozycjaP;

        public E_TypObiektu typ;
        public C_Obiekt(Point pozycja_obiektu)
        {
            // Tiles are 32 pixels and adding 16 gives the tile centre: tile (3, 5) becomes (112,
            // 176).
            pozycja = new Vector2(pozycja_obiektu.X * 32 + 16, pozycja_obiektu.Y * 32 + 16);
            PozycjaP = pozycja_obiektu;
        }
        //--------------------

        //--Metody--

        public virtual void Narysuj(SpriteBatch spriteBatch)
        {
            // Ta metoda jest zawsze przeciążana przez obiekty
        }

        public virtual void Obsluga()
        {
            // Ta metoda jest zawsze przeciążana przez obiekty
        }

        public Point PozycjaPoint()
        {
            return PozycjaP;
        }

        public bool WZasieguWzroku(int index_gracza) { 
            // True only for the in-sight state; every other fog value returns false.
            if(C_Potyczka.PobierzPotyczke().gracze[index_gracza].mgla_wojny[PozycjaP.X,PozycjaP.Y] == (byte)E_MgłaWojny.WZasięguWzroku){
                return true;
            }
            return false;
        }
        //--------------------


        public virtual void Klikniety()
        {
            // Ta metoda jest zawsze przeciążana przez obiekty
        }
        //--------------------
    }
}
