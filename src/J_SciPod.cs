/*
 * A building unit of kind SciPod with 50000 hit points and a view range of 3 by day and 2 by
 * night. It draws a sprite and a player-coloured overlay, both shifted by korekta_grafiki and the
 * camera, and casts a slanted shadow from each. It removes itself once hp falls to zero, sets the
 * potyczka screen's description label when selected, and ignores orders.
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
    class J_SciPod : P_Budynek
    {
        public J_SciPod(Point pozycja_jenostki, int wlasciciel)
            : base(pozycja_jenostki, wlasciciel)
        {
            korekta_grafiki = new Vector2(-55, -75);
            hp = 50000; hp_max = 50000; wzrost = 70;
            rodzaj = E_RodzajJednostki.SciPod;

            zasieg_widzenia_dzien = 3;
            zasieg_widzenia_noc = 2;
        }
        public override void Narysuj(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["sci-pod//spr"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["sci-pod//col"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));
        }
        public override void NarysujCienie(SpriteBatch spriteBatch, int kat, int nasycenie)
        {
            Vector2 p = pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV();
            // The shadow keeps the sprite's Y and moves X left by tan(kat) times the distance from
            // the screen top to the sprite's bottom edge. For example, kat 45, p.Y 100 and height
            // 80 move it 180 px left; a negative angle moves it right.
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["sci-pod//spr"], new Vector2(p.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (p.Y + C_Zasoby.PobierzZasoby().Units["sci-pod//spr"].Height), p.Y), new Color(0, 0, 0, nasycenie));
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["sci-pod//col"], new Vector2(p.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (p.Y + C_Zasoby.PobierzZasoby().Units["sci-pod//col"].Height), p.Y), new Color(0, 0, 0, nasycenie));
        }
        public override void Obsluga()
        {
            if (hp <= 0)
            {
                hp = 0;
                UsunMnie();
            }
        }
        public override void ZaznaczJednostke(bool wroga = false)
        {
            zaznaczona = true;
            ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = "Sci-Pod";
        }
        public override void WydajRozkaz()
        {

        }
    }
}
