/*
 * Implements the ExoCenter building, a 100000-hp structure that adds 3 to its owner's perta7 once
 * every 50 Obsluga calls. Each call also serves at most one entry from the dobudowy queue. The
 * spawn tile sits two columns left of and one row above the building. If that tile is taken, the
 * unit standing there is asked to move aside, and the entry waits for a later call. At 0 hp or
 * less the building removes itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace DC2
{
    class J_ExoCenter : P_Budynek
    {
        /// <summary>
        /// Countdown between resource payouts; it is 0 when a payout is due.
        /// </summary>
        int czekaj;

        public J_ExoCenter(Point pozycja_jenostki, int wlasciciel) : base(pozycja_jenostki, wlasciciel)
        {
            korekta_grafiki = new Vector2(-67, -128);
            hp = 100000;
            hp_max = 100000;
            wzrost = 120;
            czekaj = 0;
            rodzaj = E_RodzajJednostki.ExoCenter;
            zasieg_widzenia_dzien = 4;
            zasieg_widzenia_noc = 3;
        }

        public override void Narysuj(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["exo//spr"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["exo//col"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), C_Core.PobierzCore().ZwrocKolor(kolor));
        }

        /// <summary>
        /// Shadows are skewed horizontally by tan(kat) times the sprite's screen y plus its height.
        /// With kat 0 there is no shift; with kat 45 the shadow moves left by exactly that sum. The
        /// alpha comes from nasycenie.
        /// </summary>
        public override void NarysujCienie(SpriteBatch spriteBatch, int kat, int nasycenie)
        {
            Vector2 temp_pozycja = pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV();
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["exo//spr"], new Vector2(temp_pozycja.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (temp_pozycja.Y + C_Zasoby.PobierzZasoby().Units["exo//spr"].Height), temp_pozycja.Y), new Color(0, 0, 0, nasycenie));
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["exo//col"], new Vector2(temp_pozycja.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (temp_pozycja.Y + C_Zasoby.PobierzZasoby().Units["exo//col"].Height), temp_pozycja.Y), new Color(0, 0, 0, nasycenie));
        }

        /// <summary>
        /// Decrements before producing. From czekaj 0 the first call pays out and sets 50, and the
        /// counter next reaches 0 on the 51st call, so payouts happen on calls 1, 51, 101 and so
        /// on.
        /// </summary>
        public override void Obsluga()
        {
            if (czekaj > 0)
            {
                czekaj--;
            }

            ProdukcjaSurowcow();
            if (dobudowy.Count > 0)
            {
                // The tile is marked occupied before the unit is added, so the same tile cannot be
                // used twice.
                if (C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X - 2, PozycjaP.Y - 1].Wolne() == true)
                {
                    C_Potyczka.PobierzPotyczke().mapa.pola[PozycjaP.X - 2, PozycjaP.Y - 1].zajete = true;
                    if (dobudowy[0] == E_RodzajJednostki.Exploiter)
                    {
                        C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_Exploiter(new Point(PozycjaP.X - 2, PozycjaP.Y - 1), pozycja - new Vector2(32, 32), kolor));
                    }
                    // The entry is removed even when it is not Exploiter, so other kinds are
                    // dropped without spawning anything.
                    dobudowy.RemoveAt(0);
                }
                else
                {
                    if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocJednostkeNaPozycji(new Point(PozycjaP.X - 2, PozycjaP.Y - 1)) != null)
                    {
                        ((P_Jednostka)C_Potyczka.PobierzPotyczke().jednostki.ZwrocJednostkeNaPozycji(new Point(PozycjaP.X - 2, PozycjaP.Y - 1))).OdsunSie();
                    }
                }
            }

            // hp is clamped to 0 before removal.
            if (hp <= 0)
            {
                hp = 0;
                UsunMnie();
            }
        }

        private void ProdukcjaSurowcow()
        {
            if (czekaj == 0)
            {
                C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().KolorGraczaNaIndeks(kolor)].perta7 += 3;
                czekaj = 50;
            }
        }

        public override void ZaznaczJednostke(Boolean wroga = false)
        {
            zaznaczona = true;
            ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = "Exo Center";
        }

        public override void WydajRozkaz()
        {
        }
    }
}
