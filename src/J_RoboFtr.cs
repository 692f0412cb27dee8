/*
 * A 50000-hp building that hands out queued robots. Each Obsluga takes the head of dobudowy and
 * spawns it on the tile two columns right and two rows up, if that tile is free. If the tile is
 * taken, the occupant is told to move away, and the entry waits for a later tick. When hp falls to
 * zero or below, the building is clamped to 0 and removed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
    class J_RoboFtr : P_Budynek
    {
        #region Konstruktory

        public J_RoboFtr(Point pozycja_jenostki, Int32 wlasciciel)
            : base(pozycja_jenostki, wlasciciel)
        {
            korekta_grafiki = new Vector2(-48, -160);
            hp = 50000;
            hp_max = 50000;
            wzrost = 120;
            
            rodzaj = E_RodzajJednostki.RoboFtr;
            zasieg_widzenia_dzien = 4;
            zasieg_widzenia_noc = 3;
        }
        #endregion

        #region Metody

        public override void Narysuj(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["robo-ftr//spr"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["robo-ftr//col"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));
        }
        public override void NarysujCienie(SpriteBatch spriteBatch, Int32 kat, Int32 nasycenie)
        {
            Vector2 pmin = pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV();
            // The shadow is the sprite in black with alpha nasycenie, shifted left by tan(kat) ×
            // (screen y + texture height). At kat 45 with pmin.Y 100 and a height of 200 it moves
            // 300 pixels left.
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["robo-ftr//spr"], new Vector2(pmin.X - (Single)Math.Tan(MathHelper.ToRadians(kat)) * (pmin.Y + C_Zasoby.PobierzZasoby().Units["robo-ftr//spr"].Height), pmin.Y), new Color(0, 0, 0, nasycenie));
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["robo-ftr//col"], new Vector2(pmin.X - (Single)Math.Tan(MathHelper.ToRadians(kat)) * (pmin.Y + C_Zasoby.PobierzZasoby().Units["robo-ftr//col"].Height), pmin.Y), new Color(0, 0, 0, nasycenie));
        }

        public override void Obsluga()
        {
            //Rozdawnictwo robotow
            if(dobudowy.Count > 0)
            {
                // Marking the tile occupied straight away keeps the spawn point from being handed
                // out twice before the new unit joins the registry on the next registry tick.
                if (C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X + 2, PozycjaP.Y -2].Wolne())
                {
                    C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X + 2, PozycjaP.Y -2].zajete = true;
                    if (dobudowy[0] == E_RodzajJednostki.Reaper)
                    {
                        // The unit starts 16 pixels right and 32 pixels above the building's pixel
                        // position, with the building's colour.
                        C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_Reaper(new Point(PozycjaP.X + 2, PozycjaP.Y - 2), new Vector2(pozycja.X + 16, pozycja.Y - 32), kolor));
                    }
                    
                    // The head entry is removed whatever its kind, so one entry is handled per
                    // tick.
                    dobudowy.RemoveAt(0);
                }
                else
                {
                    // The lookup passes no colour, so background elements on the tile are skipped
                    // and produce null, in which case nothing is asked to move.
                    if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocJednostkeNaPozycji(new Point(PozycjaP.X + 2, PozycjaP.Y - 2)) != null)
                    {
                        ((P_Jednostka)C_Potyczka.PobierzPotyczke().jednostki.ZwrocJednostkeNaPozycji(new Point(PozycjaP.X + 2, PozycjaP.Y - 2))).OdsunSie();
                    }
                }
            }

            //Ubezpridnianie budynków.
            if (hp <= 0)
            {
                // hp is clamped to 0 before UsunMnie, so nothing downstream sees a negative value.
                hp = 0;
                UsunMnie();
            }
        }
        public override void ZaznaczJednostke(Boolean wroga = false)
        {
            // The wroga flag is not used; selecting the building sets the flag and writes its name
            // into the "opis" label of the "potyczka" screen.
            zaznaczona = true;
            ((C_Label)(Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis"))).napis = "Robo-Ftr";
        }
        public override void WydajRozkaz()
        {
        }
        #endregion
    }
}
