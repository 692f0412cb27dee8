/*
 * Builds the unit command panel on the "potyczka" screen and two small controls used with it.
 * C_Zakladki registers five tab controls on that screen at its own position. PokazZakladke then
 * switches which of zakladka0..3 is visible and keeps the sel1..sel3 buttons' wybrana flags in
 * step. C_zakladka0 adds seven icon buttons that all call one Klik handler, which sends orders for
 * the local player's selected units or sets the interaction schowek. C_Flagi steps a waving-flag
 * animation through eight flag indexes, and C_ButtonStrzalkaL draws a left-arrow button whose
 * sprite depends on its state. Every control is found by its string name on the screen, so a name
 * used in a constructor must match the name used in each lookup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace DC2
{
    /// <summary>
    /// Container for the tabs; it keeps no state of its own, and all switching goes through named
    /// lookups on the "potyczka" screen.
    /// </summary>
    class C_Zakladki: C_Kontrolka
    {

        /// <summary>
        /// The "potyczka" screen must already exist when this runs, because each tab is added to it
        /// and then fetched back by name and cast to its own class.
        /// </summary>
        public C_Zakladki(Vector2 pozycja_kontrolki)
            : base("zakladki", pozycja_kontrolki)
        {
            // C_zakladka0 and C_Flagi clear the same flag in their constructors.
            sterowalna = false;



            // Every tab gets the same position as this control, so the tabs overlap and only their
            // visibility tells them apart; the initial state shows tab 1 only, which matches
            // PokazZakladke(1) apart from the sel flags.
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_zakladka0(pozycja_kontrolki));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_zakladka1(pozycja_kontrolki));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_zakladka2(pozycja_kontrolki));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_zakladka3(pozycja_kontrolki));
            // PokazZakladke never touches zakladka3e, so it keeps the hidden state set below.
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_zakladka3E(pozycja_kontrolki));
            ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Ukryj();
            ((C_zakladka1)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka1")).Pokaz();
            ((C_zakladka2)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka2")).Ukryj();
            ((C_zakladka3)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3")).Ukryj();
            ((C_zakladka3E)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3e")).Ukryj();
            

        }

        /// <summary>
        /// Works by explicit branches rather than a loop: ktora 0 hides all four tabs and clears
        /// all three sel flags, and 1 to 3 show only that tab and set only the matching sel flag.
        /// Any other value changes nothing. No branch shows zakladka0, because its Pokaz needs a
        /// unit kind and is called with one elsewhere.
        /// </summary>
        public void PokazZakladke(int ktora = 1)
        {
            // Used to clear the panel: after this call no tab is visible and no sel button is
            // marked as selected.
            if (ktora == 0)
            {
                ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Ukryj();
                ((C_zakladka1)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka1")).Ukryj();
                ((C_zakladka2)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka2")).Ukryj();
                ((C_zakladka3)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3")).Ukryj();
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel1")).wybrana = false;
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel2")).wybrana = false;
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel3")).wybrana = false;
            }
            // For example, PokazZakladke(1) leaves zakladka1 visible and sel1.wybrana true, with
            // sel2 and sel3 false.
            if (ktora == 1)
            {
                ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Ukryj();
                ((C_zakladka1)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka1")).Pokaz();
                ((C_zakladka2)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka2")).Ukryj();
                ((C_zakladka3)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3")).Ukryj();
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel1")).wybrana = true;
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel2")).wybrana = false;
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel3")).wybrana = false;
            }
            // Maps tab 2 to sel2, following the same pattern as the other branches.
            if (ktora == 2)
            {
                ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Ukryj();
                ((C_zakladka1)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka1")).Ukryj();
                ((C_zakladka2)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka2")).Pokaz();
                ((C_zakladka3)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3")).Ukryj();
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel1")).wybrana = false;
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel2")).wybrana = true;
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel3")).wybrana = false;
            }
            // Maps tab 3 to sel3; tab 3 and zakladka3e are separate controls, and only zakladka3
            // is switched here.
            if (ktora == 3)
            {
                ((C_zakladka0)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka0")).Ukryj();
                ((C_zakladka1)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka1")).Ukryj();
                ((C_zakladka2)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka2")).Ukryj();
                ((C_zakladka3)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka3")).Pokaz();
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel1")).wybrana = false;
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel2")).wybrana = false;
                ((C_ButtonSelectPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("sel3")).wybrana = true;
            }
        }
    }

    /// <summary>
    /// Order panel for selected units: its buttons live on the screen as separate named controls,
    /// and this class only creates them, toggles them and handles their clicks.
    /// </summary>
    public class C_zakladka0 : C_Kontrolka
    {
        /// <summary>
        /// The last constructor argument of each button is the same number Klik tests: 0 stop, 2
        /// move, 4 attack, 8 stop mining, 11 reinforcements.
        /// </summary>
        public C_zakladka0(Vector2 pozycja_kontrolki)
            : base("zakladka0", pozycja_kontrolki)
        {
            sterowalna = false;

            // The rows sit 62 pixels apart (27, 89, 151, then 275 and 337), and the second column
            // is 90 pixels to the right (x 4 versus 94).
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("stop", 0, pozycja + new Vector2(4, 27), "stop", "Stop", Klik, 0, 0));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("idz", 0, pozycja + new Vector2(4, 89), "idz", "Move", Klik, 0, 2));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("szturm", 0, pozycja + new Vector2(4, 151), "szturm", "Atack", Klik, 0, 4));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("patrol", 0, pozycja + new Vector2(94, 151), "patrol", "Patrol", Klik, 0, 5));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("stopwydobycie", 0, pozycja + new Vector2(4, 275), "stopwydobycie", "Stop mining", Klik, 0, 8));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("promocja", 0, pozycja + new Vector2(94, 275), "promocja", "Promotion", Klik, 0, 9));
            Game1.PobierzGame().menu.Ekran("potyczka").NowaKontrolka(new C_ButtonIconPanel("posilki", 0, pozycja + new Vector2(94, 337), "posilki", "Drop ship", Klik, 0, 11));
        }

        /// <summary>
        /// Holds both unit locks for the whole handler, taking jednostki first and listagraficzna
        /// second; any other code that takes both should use the same order, or the two threads can
        /// deadlock.
        /// </summary>
        void Klik(int i = 0)
        {
            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
            {
                lock (C_Potyczka.PobierzPotyczke().jednostki.listagraficzna)
                {
                    // Stop: every selected unit that passes the ownership filter gets a stop
                    // order, and units that fail the filter are skipped silently. With an empty
                    // selection no order is sent, but schowek is still cleared.
                    if (i == 0)
                    {
                        for (int x = 0; x < C_Potyczka.PobierzPotyczke().interakcja.zaznaczone.Count; x++)
                        {
                            // The entries in zaznaczone are keys into jednostki.jednostki. A unit
                            // qualifies only if its kolor equals the local player's kolor
                            // (gracze[moj_indeks]) and its typ is Jednostka, so enemy and
                            // other-typed selections are ignored.
                            if (C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor && C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].typ == E_TypJednostki.Jednostka)
                            {
                                C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijZatrzymajSie(C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]);
                            }
                        }
                        // Resetting schowek to Pusty cancels any pending mode, such as
                        // PrzyslijPosilki set by code 11.
                        C_Potyczka.PobierzPotyczke().interakcja.schowek = E_Schowek.Pusty;
                    }

                    // Move mode uses the same filter as stop and then clears schowek.
                    if (i == 2)
                    {
                        for (int x = 0; x < C_Potyczka.PobierzPotyczke().interakcja.zaznaczone.Count; x++)
                        {
                            if (C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor && C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].typ == E_TypJednostki.Jednostka)
                            {
                                C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijTrybMarszu(C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]);
                            }
                        }
                        C_Potyczka.PobierzPotyczke().interakcja.schowek = E_Schowek.Pusty;
                    }
                    // Attack mode uses the same filter as stop and then clears schowek.
                    if (i == 4)
                    {
                        for (int x = 0; x < C_Potyczka.PobierzPotyczke().interakcja.zaznaczone.Count; x++)
                        {
                            if (C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor && C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].typ == E_TypJednostki.Jednostka)
                            {
                                C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijTrybNatarcia(C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]);
                            }
                        }
                        C_Potyczka.PobierzPotyczke().interakcja.schowek = E_Schowek.Pusty;
                    }

                    // Adds a third condition: only Exploiter units receive the stop-mining order.
                    // Other selected units of the player are skipped.
                    if (i == 8)
                    {
                        for (int x = 0; x < C_Potyczka.PobierzPotyczke().interakcja.zaznaczone.Count; x++)
                        {
                            if (C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor && C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].typ == E_TypJednostki.Jednostka && C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]].rodzaj == E_RodzajJednostki.Exploiter)
                            {
                                C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijZatrzymajWydobycie(C_Potyczka.PobierzPotyczke().interakcja.zaznaczone[x]);
                            }
                        }
                        C_Potyczka.PobierzPotyczke().interakcja.schowek = E_Schowek.Pusty;
                    }

                    // No order is sent here; only the schowek mode changes, and unlike the other
                    // branches it is not reset to Pusty.
                    if (i == 11)
                    {
                        C_Potyczka.PobierzPotyczke().interakcja.schowek = E_Schowek.PrzyslijPosilki;
                    }
                }
            }
        }

        /// <summary>
        /// Has nothing to restore, because the buttons' visibility is set only by Ukryj and Pokaz.
        /// </summary>
        public override void Reset()
        {

        }

        /// <summary>
        /// Each lookup is cast to C_But, so every button created in the constructor must derive
        /// from C_But, or the cast throws InvalidCastException.
        /// </summary>
        public void Ukryj()
        {
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("stop")).ukryta = true;
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("idz")).ukryta = true;
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("szturm")).ukryta = true;
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("patrol")).ukryta = true;
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("stopwydobycie")).ukryta = true;
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("promocja")).ukryta = true;
            ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("posilki")).ukryta = true;
        }

        /// <summary>
        /// Only unhides buttons and never hides any, so call Ukryj first or buttons from a previous
        /// unit kind stay visible. For example, Trooper shows stop, idz, szturm and patrol, while a
        /// kind with no branch shows nothing new.
        /// </summary>
        public void Pokaz(E_RodzajJednostki rodzaj, int dodatkowa_opcja = 0)
        {
            // Exploiter gets stop mining instead of attack and patrol.
            if (rodzaj == E_RodzajJednostki.Exploiter)
            {
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("stop")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("idz")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("stopwydobycie")).ukryta = false;
            }
            // Trooper and Reaper get the same four buttons.
            if (rodzaj == E_RodzajJednostki.Trooper)
            {
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("stop")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("idz")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("szturm")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("patrol")).ukryta = false;
            }
            if (rodzaj == E_RodzajJednostki.Reaper)
            {
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("stop")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("idz")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("szturm")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("patrol")).ukryta = false;
            }
            // Commander gets the Trooper set, plus the drop-ship button only when dodatkowa_opcja
            // is exactly 1.
            if (rodzaj == E_RodzajJednostki.Commander)
            {
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("stop")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("idz")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("szturm")).ukryta = false;
                ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("patrol")).ukryta = false;

                if (dodatkowa_opcja == 1)
                {
                    ((C_But)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("posilki")).ukryta = false;
                }
            }
        }
    }

    /// <summary>
    /// Animated flag selector with eight flags, indexed 0 to 7. Przewin, WLewo or WPrawo picks the
    /// next flag, and Czynnosc, called repeatedly, plays the one-frame wave that follows.
    /// </summary>
    public class C_Flagi : C_Kontrolka
    {
        /// <summary>
        /// Index of the chosen flag; it wraps within 0..7 in WPrawo and WLewo.
        /// </summary>
        public int flaga;
        /// <summary>
        /// Flag index actually drawn. During a leftward wave it lags flaga until Czynnosc advances
        /// it.
        /// </summary>
        int flaga2;
        /// <summary>
        /// Animation frame; it only moves from 0 to 1, because Czynnosc acts only while it is 0.
        /// </summary>
        int klatka;
        /// <summary>
        /// Tick counter; it reaches 8 before the frame advances.
        /// </summary>
        int skok;
        int kierunek; //0 - lewo, 1 - prawo
        /// <summary>
        /// Kept so that Reset can return to the constructor's flag.
        /// </summary>
        int flaga_podstawowa;
        string grafika;

        public C_Flagi(string nazwa_kontrolki, Vector2 pozycja_kontrolki, int poczatkowa_flaga)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            sterowalna = false;

            flaga_podstawowa = poczatkowa_flaga;
            flaga = poczatkowa_flaga;
            flaga2 = poczatkowa_flaga;
            skok = 0;
            klatka = 0;
            kierunek = 1;

            grafika = "flagi";
        }

        /// <summary>
        /// The sprite key combines the drawn flag and the frame. For example, flaga2 3 and klatka 1
        /// give "flagi/flagi_3_1". fade is used for all four colour channels.
        /// </summary>
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                string nazwa = "";
                nazwa = grafika + "/" + grafika + "_" + flaga2 + "_" + klatka;

                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[nazwa], pozycja, new Color(fade, fade, fade, fade));
            }
        }

        public override int Obsluga()
        {
            return 0;
        }

        /// <summary>
        /// Restores the constructor state: the base flag, frame 0 and rightward direction.
        /// </summary>
        public override void Reset()
        {
            flaga = flaga_podstawowa;
            flaga2 = flaga_podstawowa;
            skok = 0;
            klatka = 0;
            kierunek = 1;
        }

        /// <summary>
        /// Trace left from flaga 0: WLewo sets flaga2 to 0 and flaga to 7, so "flagi_0_0" is drawn
        /// for 8 calls. Then klatka becomes 1 and flaga2 drops to -1, which wraps to 7, and
        /// "flagi_7_1" is drawn. Going right, flaga2 already holds the new flag, so only the frame
        /// changes.
        /// </summary>
        public override void Czynnosc()
        {
            //animowanie machana flagi
            if (kierunek == 1 && klatka == 0)
            {
                skok++;
                // Eight calls per frame step. After it, klatka is 1 and both branches stop until
                // WLewo or WPrawo resets it.
                if (skok == 8)
                {
                    skok = 0;
                    klatka++;
                }
            }

            if (kierunek == 0 && klatka == 0)
            {
                skok++;
                if (skok == 8)
                {
                    skok = 0;
                    klatka++;
                    // Here flaga2 catches up with flaga, because WLewo decremented flaga but left
                    // flaga2 on the old value.
                    flaga2--;
                    if (flaga2 < 0)
                    {
                        flaga2 = 7;
                    }
                }
            }
        }

        /// <summary>
        /// The parameter hides the field of the same name; the field is set inside WLeWo and
        /// WPrawo. Values other than 0 and 1 do nothing.
        /// </summary>
        public void Przewin(int kierunek = 1)
        {
            if (kierunek == 0)
            {
                WLewo();
            }
            if (kierunek == 1)
            {
                WPrawo();
            }
        }

        /// <summary>
        /// Increments before copying, so the new flag is drawn at once. For example, flaga 7 wraps
        /// to 0, and flaga2 becomes 0.
        /// </summary>
        public void WPrawo()
        {
            klatka = 0;
            skok = 0;

            flaga++;
            if (flaga > 7)
            {
                flaga = 0;
            }
            flaga2 = flaga;
            kierunek = 1;
        }

        /// <summary>
        /// Copies before decrementing, so the old flag stays on screen until Czynnosc finishes the
        /// 8-call wait and moves flaga2.
        /// </summary>
        public void WLewo()
        {
            klatka = 0;
            skok = 0;
            flaga2 = flaga;
            flaga--;
            if (flaga < 0)
            {
                flaga = 7;
            }
            kierunek = 0;
        }
    }

    /// <summary>
    /// Left-arrow button that takes its hit size from the "left/left_0_0" texture and passes an
    /// empty label to C_But.
    /// </summary>
    public class C_ButtonStrzalkaL : C_But
    {
        public C_ButtonStrzalkaL(string nazwa_kontrolki, Vector2 pozycja_kontrolki, szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, Boolean dziala = true, Boolean wycisz = false)
            : base(nazwa_kontrolki, pozycja_kontrolki, "", podpieta_funkcja, parametr_funkcji, dziala, wycisz)
        {
            grafika = "left";
            // The "left" textures must already be loaded into Grafiki_Interface when the button is
            // constructed, because its size is read from them here.
            wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Width;
            wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Height;
        }

        /// <summary>
        /// Sprite choice: stan 0 draws "left_0_&lt;klatka&gt;"; any other stan draws "left_2_0"
        /// with focus, otherwise "left_1_0".
        /// </summary>
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                if (stan == 0)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_" + klatka], pozycja, new Color(fade, fade, fade, fade));
                }
                else
                {
                    if (fokus == true)
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_2_0"], pozycja, new Color(fade, fade, fade, fade));
                    }
                    else
                    {
                        if (enabled)
                        {

                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], pozycja, new Color(fade, fade, fade, fade));
                        }
                        else
                        {
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], pozycja, new Color(fade, fade, fade, fade));
                        }
                    }
                }
            }
        }

    }
}
