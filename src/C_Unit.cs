/*
 * Abstract base for a unit on a 32-pixel tile grid, holding its tile coordinate, its pixel centre,
 * combat and vision stats, and flags that callers read and set. Drawing, per-frame handling,
 * orders and attacks are empty virtual methods that subclasses override. Visibility and the health
 * bar read shared state from the C_Potyczka and C_Zasoby singletons: fog of war, the camera and
 * the textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    abstract class C_Unit
    {
        public bool do_usuniecia;
        public Vector2 pozycja;
        protected Vector2 korekta_grafiki;
        public bool zaznaczona;
        public int kolor;
        public Point PozycjaP;
        public E_TypJednostki typ;
        public E_RodzajJednostki rodzaj;
        public E_PancerzJednostki pancerz;
        public int hp;
        protected int hp_max;
        protected int wzrost;
        public int zasieg_widzenia_dzien;
        public int zasieg_widzenia_noc;
        public bool bojowa;
        public int wrog;
        public int zasieg_broni;
        public int przeladowanie;
        public int magazynek;
        public int magazynek_max;
        public bool agresywna;
        public bool zaatakowana;

        public C_Unit(Point pozycja_jednostki)
        {
            do_usuniecia = false;
            // Converts the tile to the pixel centre of that tile, e.g. tile (3,5) gives (3*32+16,
            // 5*32+16) = (112,176).
            pozycja = new Vector2(pozycja_jednostki.X * 32 + 16, pozycja_jednostki.Y * 32 + 16);
            PozycjaP = pozycja_jednostki;
            zaznaczona = false;
            // kolor and wrog start at -1, not 0. pancerz, zasieg_broni, magazynek, magazynek_max
            // and korekta_grafiki are not set here and keep their C# default values.
            kolor = -1;
            typ = E_TypJednostki.Nieokreslono;
            rodzaj = E_RodzajJednostki.Nieokreslono;
            hp = 0;
            hp_max = 0;
            wzrost = 0;
            zasieg_widzenia_dzien = 0;
            zasieg_widzenia_noc = 0;
            bojowa = false;
            wrog = -1;
            przeladowanie = 0;
            agresywna = true;
            zaatakowana = false;
        }

        public virtual void ZostalaZaatakowana(bool pierwotna = false)
        {

        }

        public virtual void NarysujCienie(SpriteBatch spriteBatch, int kat, int nasycenie)
        {
        }

        public virtual void Narysuj(SpriteBatch spriteBatch)
        {
        }

        public virtual void NarysujPowietrzne(SpriteBatch spriteBatch)
        {
        }

        public virtual void Obsluga()
        {
        }

        public virtual void ObslugaWielowatkowa()
        {
        }

        public virtual void Destruktor()
        {
        }

        public Point PozycjaPoint()
        {
            return PozycjaP;
        }

        public virtual void Idz(Point punkt_docelowy, bool wyciszony = false)
        {

        }

        public virtual void Atak(int indeks_wroga)
        {

        }

        public virtual void ZaznaczJednostke(bool wroga = false)
        {

        }

        public virtual void WydajRozkaz()
        {

        }

        public virtual void R_Move(Point punkt_docelowy, bool wyciszony = false)
        {

        }

        public virtual void R_Stop()
        {

        }

        public void UsunMnie()
        {
            // Only sets the flag; nothing in this class removes the unit.
            do_usuniecia = true;
        }

        public bool WZasieguWzroku(int index_gracza)
        {
            // Fog of war is indexed by the unit's tile, so PozycjaP must lie inside the map grid.
            // Only the value 2 counts as in sight, and any other value returns false.
            if (C_Potyczka.PobierzPotyczke().gracze[index_gracza].mgla_wojny[PozycjaP.X, PozycjaP.Y] == 2)
                return true;
            return false;
        }

        public virtual void NarysujHp(SpriteBatch spriteBatch)
        {
            // hp_max starts at 0, so a subclass must set it before the bar shows. The check also
            // prevents division by zero.
            if (zaznaczona == true && hp_max > 0)
            {
                // Integer percentage, truncated toward zero: hp 37 of 120 gives 3700/120 = 30,
                // which selects "hp//2". A negative result draws "hp//1", and a result above 100
                // draws nothing.
                int temp_hp = (hp * 100) / hp_max;
                if (temp_hp < 20)
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//1"], pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(9, wzrost), Color.White);
                if (temp_hp >= 20 && temp_hp < 40)
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//2"], pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(9, wzrost), Color.White);
                if (temp_hp >= 40 && temp_hp < 60)
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//3"], pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(9, wzrost), Color.White);
                if (temp_hp >= 60 && temp_hp < 80)
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//4"], pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(9, wzrost), Color.White);
                if (temp_hp >= 80 && temp_hp <= 100)
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["hp//5"], pozycja - C_Potyczka.PobierzPotyczke().kamera.PozycjaV() - new Vector2(9, wzrost), Color.White);
            }
        }

    }
}
