/*
 * Builds a panel of seven ordering buttons on the "potyczka" screen and keeps their visibility in
 * step with the local player's base. The constructor adds the buttons to that screen in two
 * columns placed relative to the panel's own position, so the screen must already exist when the
 * panel is created. On each Czynnosc while the panel is shown, every button is hidden and then
 * revealed only if the base's building states meet that button's condition. ZwrocListe turns each
 * button's ilosc into that many unit kinds, WyczyscZamowienia sets every count back to zero, and
 * Ukryj and Pokaz switch the panel off and on.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace DC2
{
    public class C_zakladka1 : C_Kontrolka
    {
        /// <summary>
        /// sterowalna is false, so neither the keyboard walk nor mouse hover on the screen ever
        /// gives focus to the panel itself.
        /// </summary>
        public C_zakladka1(Vector2 pozycja_kontrolki)
            : base("zakladka1", pozycja_kontrolki)
        {
            this.sterowalna = false;
            // The buttons sit in columns 4 and 94 pixels right of the panel and in rows 27, 89,
            // 151 and 213 pixels down, 62 apart. The number after Klik matches the one shown in
            // each label. The screen skips names it already holds, so a second panel built on the
            // same screen adds no buttons.
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_exploiter", 2, pozycja + new Vector2(4,27), "exploiter", "Exploiter 1500", Klik, 1500, 0, true));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_exocenter", 1, pozycja + new Vector2(94, 27), "exocenter", "ExoCenter 2000", Klik, 2000, 1, true));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_trooper", 2, pozycja + new Vector2(4, 89), "trooper", "Trooper 350", Klik, 350, 2, true));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_barracks", 1, pozycja + new Vector2(94, 89), "barracks", "Barracks 1000", Klik, 1000, 3, true));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_scipod", 1, pozycja + new Vector2(94, 151), "scipod", "Sci-Pod 2000", Klik, 2000, 5, true));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_reaper", 2, pozycja + new Vector2(4, 213), "reap", "Reaper 600", Klik, 600, 4, true));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("b_roboftr", 1, pozycja + new Vector2(94, 213), "roboftr", "Robo-Ftr 2000", Klik, 2000, 7, true));
        }
        private void Klik(int i = 0)
        {
            
        }
        public override void Reset()
        {
        }

        /// <summary>
        /// Hides all seven buttons and the panel. Because Czynnosc does nothing while the panel is
        /// hidden, the buttons stay hidden until Pokaz is called.
        /// </summary>
        public void Ukryj()
        {
            ((C_But)(Game1.PobierzGame().menu.Ekran("potyczka")["b_exploiter"])).ukryta = true;
            ((C_But)(Game1.PobierzGame().menu.Ekran("potyczka")["b_exocenter"])).ukryta = true;
            ((C_But)(Game1.PobierzGame().menu.Ekran("potyczka")["b_trooper"])).ukryta = true;
            ((C_But)(Game1.PobierzGame().menu.Ekran("potyczka")["b_reaper"])).ukryta = true;
            ((C_But)(Game1.PobierzGame().menu.Ekran("potyczka")["b_barracks"])).ukryta = true;
            ((C_But)(Game1.PobierzGame().menu.Ekran("potyczka")["b_scipod"])).ukryta = true;
            ((C_But)(Game1.PobierzGame().menu.Ekran("potyczka")["b_roboftr"])).ukryta = true;

            ukryta = true;
        }
        /// <summary>
        /// Builds the list in the fixed order Exploiter, ExoCenter, Trooper, Reaper, Barracks,
        /// SciPod, RoboFtr, which differs from the order the buttons were added. For example, ilosc
        /// 1 on b_exploiter and 2 on b_trooper give [Exploiter, Trooper, Trooper]. A count of zero
        /// or less adds nothing, and each cast requires the control under that name to be a
        /// C_ButtonIconPanel.
        /// </summary>
        public List<E_RodzajJednostki> ZwrocListe()
        {
            List<E_RodzajJednostki> lista = new List<E_RodzajJednostki>();

            for (int i = 0; i < ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_exploiter"])).ilosc; i++)
            {
                lista.Add(E_RodzajJednostki.Exploiter);
            }
            for (int i = 0; i < ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_exocenter"])).ilosc; i++)
            {
                lista.Add(E_RodzajJednostki.ExoCenter);
            }
            for (int i = 0; i < ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_trooper"])).ilosc; i++)
            {
                lista.Add(E_RodzajJednostki.Trooper);
            }
            for (int i = 0; i < ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_reaper"])).ilosc; i++)
            {
                lista.Add(E_RodzajJednostki.Reaper);
            }
            for (int i = 0; i < ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_barracks"])).ilosc; i++)
            {
                lista.Add(E_RodzajJednostki.Barracks);
            }
            for (int i = 0; i < ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_scipod"])).ilosc; i++)
            {
                lista.Add(E_RodzajJednostki.SciPod);
            }
            for (int i = 0; i < ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_roboftr"])).ilosc; i++)
            {
                lista.Add(E_RodzajJednostki.RoboFtr);
            }

            return lista;
        }
        /// <summary>
        /// After this call, ZwrocListe returns an empty list until the counts change again.
        /// </summary>
        public void WyczyscZamowienia()
        {
            ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_exploiter"])).ilosc = 0;
            ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_exocenter"])).ilosc = 0;
            ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_trooper"])).ilosc = 0;
            ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_reaper"])).ilosc = 0;
            ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_barracks"])).ilosc = 0;
            ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_scipod"])).ilosc = 0;
            ((C_ButtonIconPanel)(Game1.PobierzGame().menu.Ekran("potyczka")["b_roboftr"])).ilosc = 0;
        }

        /// <summary>
        /// Only clears the panel's own flag. The buttons come back on the next Czynnosc, and only
        /// those whose conditions hold.
        /// </summary>
        public void Pokaz()
        {
            ukryta = false;
        }

        /// <summary>
        /// The screen calls this through its Obsluga loop on every tick, whether or not the panel
        /// has focus. Hiding everything first and then revealing in the same call means a button
        /// whose condition stops holding is hidden again at once.
        /// </summary>
        public override void Czynnosc()
        {
            if (!ukryta)
            {
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exploiter")).ukryta = true;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exocenter")).ukryta = true;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_trooper")).ukryta = true;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_reaper")).ukryta = true;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_barracks")).ukryta = true;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_scipod")).ukryta = true;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_roboftr")).ukryta = true;

                // ExoCenter is offered only while the base has none.
                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.exocenter == E_StanBudynku.Nieposiada)
                {
                    ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exocenter")).ukryta = false;
                }

                // Barracks is offered once an ExoCenter is owned and only while no Barracks is
                // owned.
                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.exocenter == E_StanBudynku.Posiada)
                {
                    if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.barracks == E_StanBudynku.Nieposiada)
                    {
                        ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_barracks")).ukryta = false;
                    }
                }

                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.exocenter == E_StanBudynku.Posiada)
                {
                    ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_exploiter")).ukryta = false;
                }

                // Trooper needs an owned Barracks and does not look at any other building.
                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.barracks == E_StanBudynku.Posiada)
                {
                    ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_trooper")).ukryta = false;
                }

                // Reaper needs both RoboFtr and SciPod owned, with no check on ExoCenter or
                // Barracks.
                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.roboftr == E_StanBudynku.Posiada
                    && C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.scipod == E_StanBudynku.Posiada)
                {
                    ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_reaper")).ukryta = false;
                }

                // SciPod is offered when ExoCenter and Barracks are owned and SciPod is not. Each
                // condition tests equality with Posiada or Nieposiada only, so any other building
                // state leaves the button hidden.
                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.exocenter == E_StanBudynku.Posiada)
                {
                    if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.barracks == E_StanBudynku.Posiada)
                    {
                        if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.scipod == E_StanBudynku.Nieposiada)
                        {
                            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_scipod")).ukryta = false;
                        }
                    }
                }

                // RoboFtr needs ExoCenter, Barracks and SciPod all owned and is offered only while
                // no RoboFtr is owned.
                if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.exocenter == E_StanBudynku.Posiada)
                {
                    if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.barracks == E_StanBudynku.Posiada)
                    {
                        if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.scipod == E_StanBudynku.Posiada)
                        {
                            if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].baza.roboftr == E_StanBudynku.Nieposiada)
                            {
                                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("b_roboftr")).ukryta = false;
                            }
                        }
                    }
                }
            }
        }
    }
}
