/*
 * Implements the barracks building in a skirmish. Each tick, Obsluga cycles a flashing windmill
 * overlay, steps a short build animation and takes the head of the dobudowy queue, spawning its
 * unit one column right and two rows below the building's map position. Narysuj stacks the base
 * sprite, a player-coloured layer and the overlays at the camera-relative position. NarysujCienie
 * draws a skewed black shadow. The building removes itself once its hit points drop to zero or
 * below.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DC2
{   
    class J_Barracks : P_Budynek
    {
        int klatka;
        int klatka_int;
        int wiatraczek;

        public J_Barracks(Point pozycja_jenostki, int wlasciciel) : base(pozycja_jenostki, wlasciciel)
        {
            korekta_grafiki = new Vector2(-37, -86);
            hp = 50 * 1000;
            hp_max = 50 * 1000;
            wzrost = 80;
            // Moves pozycja 16 pixels right of the value the base constructor set.
            pozycja.X += 16;
            rodzaj = E_RodzajJednostki.Barracks;
            // Frame 10 means idle: no build frame is drawn until AnimacjaBudowy resets it to 0.
            klatka = 10;
            klatka_int = 0;
            zasieg_widzenia_dzien = 4;
            zasieg_widzenia_noc = 3;
            wiatraczek = 0;
        }
        public override void Narysuj(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["barrack//spr"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["barrack//col"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));
            if(klatka != 10) spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["barrack/barracks_" + klatka], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
            // wiatraczek cycles from 0 to 11, so the windmill overlay shows for 6 ticks and is
            // hidden for 6.
            if(wiatraczek < 6) spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["barrack/wiatrak"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
        }
        public override void NarysujCienie(SpriteBatch spriteBatch, int kat, int nasycenie)
        {
            Vector2 localPosition = pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV();
            // Shifts the shadow left by tan(kat) times the sprite's screen bottom. With kat 45, y
            // 100 and height 120, it moves 220 pixels. The colour layer reuses the spr height.
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["barrack//spr"], new Vector2(localPosition.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (localPosition.Y + C_Zasoby.PobierzZasoby().Units["barrack//spr"].Height), localPosition.Y), new Color(0, 0, 0, nasycenie));
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["barrack//col"], new Vector2(localPosition.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (localPosition.Y + C_Zasoby.PobierzZasoby().Units["barrack//spr"].Height), localPosition.Y), new Color(0, 0, 0, nasycenie));
        }
        void AnimacjaBudowy()
        {
            klatka = 0;
            klatka_int = 5;
        }
        public override void Obsluga()
        {
            wiatraczek++;
            if (wiatraczek >= 12) wiatraczek = 0;

            // Each build frame lasts 5 ticks, so frames 0 to 9 play over about 50 ticks before
            // klatka rests at 10.
            if (klatka_int > 0) klatka_int--;
            if (klatka_int == 0 && klatka < 10)
            {
                klatka++;
                klatka_int = 5;
            }
            if (dobudowy.Count > 0)
            {
                if (C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X + 1, PozycjaP.Y + 2].Wolne())
                {
                    // The exit cell is marked occupied before the unit is created. Only Trooper
                    // entries spawn a unit, but any head entry is removed once the cell is free.
                    C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X + 1, PozycjaP.Y + 2].zajete = true;
                    if (dobudowy[0] == E_RodzajJednostki.Trooper)
                    {
                        C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_Trooper(new Point(PozycjaP.X + 1, PozycjaP.Y + 2), pozycja, kolor));
                    }
                    dobudowy.RemoveAt(0);
                    AnimacjaBudowy();
                }
                else
                {
                    // If the exit is blocked by a unit, that unit is told to move aside, and the
                    // queue waits for a later tick.
                    if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocJednostkeNaPozycji(new Point(PozycjaP.X + 1, PozycjaP.Y + 2), -1) != null)
                    {
                        ((P_Jednostka)C_Potyczka.PobierzPotyczke().jednostki.ZwrocJednostkeNaPozycji(new Point(PozycjaP.X + 1, PozycjaP.Y + 2), -1)).OdsunSie();
                    }
                }
            }
            if (hp <= 0)
            {
                hp = 0;
                UsunMnie();
            }
        }
        public override void ZaznaczJednostke(bool wroga = false)
        {
            zaznaczona = true;
            ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = "Barracks";
        }
        public override void WydajRozkaz()
        {


        }
    }
}
