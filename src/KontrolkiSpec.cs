/*
 * Provides game-specific menu controls: a ten-line chat box that scrolls entries upward, a large
 * text button whose frame and font follow its state and focus, and an icon button on the match
 * panel. The icon button buys or refunds items against the local player's perta7 and shows how
 * many are held. Both buttons take their size from their texture. While hovered, the icon button
 * writes its description into the match screen's opis label.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    class C_Wpis
    {
        /// <summary>
        /// Appended to "FontP" to pick the font the entry is drawn with.
        /// </summary>
        public int kolor;
        public string tresc;

        public C_Wpis()
        {
            kolor = 0;
            tresc = "";
        }

        public C_Wpis(string tekst, int jaki_kolor)
        {
            tresc = tekst;
            kolor = jaki_kolor;
        }
    }

    public class C_ChatBox : C_Kontrolka
    {
         /// <summary>
         /// Holds ten fixed slots, with the oldest at index 0 and the newest at index 9. Entries
         /// are overwritten in place and never reallocated.
         /// </summary>
         C_Wpis [] wpisy;

        public C_ChatBox(string nazwa_kontrolki, Vector2 pozycja_kontrolki)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            sterowalna = false;
            wpisy = new C_Wpis[10];
            for (int i = 0; i <= 9; i++) wpisy[i] = new C_Wpis();
        }

        void Przewin()
        {
            // Each entry copies the one below it, so slot 0's text is lost, and slot 9 keeps its
            // old value until DodajWpis overwrites it.
            for (int i = 0; i <= 8; i++)
            {
                wpisy[i].tresc = wpisy[i + 1].tresc;
                wpisy[i].kolor = wpisy[i + 1].kolor;
            }
        }

        public void Wyczysc()
        {
            for (int i = 0; i <= 9; i++)
            {
                wpisy[i].tresc = "";
                wpisy[i].kolor = 0;
            }
        }

        public void DodajWpis(string tresc, int kolor)
        {
            // After the shift, the new entry always lands in slot 9, and the msg sound plays for
            // every entry added.
            Przewin();
            wpisy[9].tresc = tresc;
            wpisy[9].kolor = kolor;
            C_Muzyka.PobierzMuzyke().OdtworzDzwiek("msg", 1f, 0f);
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            // Lines are 20 pixels apart at scale 0.75, so slot 9 sits 180 pixels below pozycja.
            for (int i = 0; i <= 9; i++)
                C_Czcionka.PobierzCzionki().Napisz("FontP" + wpisy[i].kolor, wpisy[i].tresc, 0.75f, pozycja + new Vector2(0, 20 * i), spriteBatch, fade, -1);
        }
    }

    public class C_ButtonL : C_But
    {
        public C_ButtonL(string nazwa_kontrolki, Vector2 pozycja_kontrolki, string tekst, C_But.szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, bool dziala = true)
            : base(nazwa_kontrolki, pozycja_kontrolki, tekst, podpieta_funkcja, parametr_funkcji, dziala, false)
        {
            grafika = "button";
            // Size comes from the idle frame texture, which must exist under that name before
            // construction.
            wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Width;
            wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Height;
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                // When stan is 0, only animation frame klatka of the idle row is drawn, with no
                // text.
                if (stan == 0)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_" + klatka], pozycja, new Color(fade, fade, fade, fade));
                }
                else
                {
                    if (fokus)
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_2_0"], pozycja, new Color(fade, fade, fade, fade));
                        // The text is centred. For a button 200 pixels wide and text 80 pixels
                        // long, it starts 100 - 40 = 60 pixels from the left edge and 14 pixels
                        // down.
                        C_Czcionka.PobierzCzionki().Napisz("MenuL", napis, 1f, new Vector2(pozycja.X + wymiar.X / 2f - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuL", napis, 1f) / 2, pozycja.Y + 14), spriteBatch, fade, -1);
                    }
                    else
                    {
                        if (enabled)
                        {
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], pozycja, new Color(fade, fade, fade, fade));
                            C_Czcionka.PobierzCzionki().Napisz("MenuLD", napis, 1f, new Vector2(pozycja.X + wymiar.X / 2f - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuLD", napis, 1f) / 2, pozycja.Y + 14), spriteBatch, fade, -1);
                        }
                        else
                        {
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], pozycja, new Color(fade, fade, fade, fade));
                            C_Czcionka.PobierzCzionki().Napisz("MenuLD", napis, 1f, new Vector2(pozycja.X + wymiar.X / 2f - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu("MenuLD", napis, 1f) / 2, pozycja.Y + 14), spriteBatch, fade, -1);
                        }
                    }
                }
            }
        }
    }

    public class C_ButtonIconPanel : C_But
    {
        /// <summary>
        /// The price charged per item, in the local player's perta7.
        /// </summary>
        private int cena;
        /// <summary>
        /// Selects the behaviour: 1 is a single on/off purchase and 2 is a stackable count.
        /// </summary>
        private int rodzaj;
        
        /// <summary>
        /// Number of items held. At 0, neither the overlay nor the count is drawn.
        /// </summary>
        public int ilosc;

        public C_ButtonIconPanel(string nazwa_kontrolki, int rodzaj_przycisku, Vector2 pozycja_kontrolki, string ikona, string opis, C_But.szablon_funkcji podpieta_funkcja, int cena_jednostki = 0, int parametr_funkcji = 0, bool dziala = true)
            : base(nazwa_kontrolki, pozycja_kontrolki, "", podpieta_funkcja, parametr_funkcji, dziala, false)
        {
            grafika = ikona;
            napis = opis;
            ilosc = 0;
            rodzaj = rodzaj_przycisku;
            cena = cena_jednostki;
            wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface["but_icons/" + grafika].Width;
            wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface["but_icons/" + grafika].Height;
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                if (fokus)
                {
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["but_icons/" + grafika], pozycja, new Color(fade, fade, fade, fade));
                    if (ilosc > 0) spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["but_icons/but_zaz"], pozycja, new Color(fade, fade, fade, fade));
                    if (rodzaj == 2 && ilosc > 0) C_Czcionka.PobierzCzionki().Napisz("FontP7", ilosc.ToString(), 0.8f, new Vector2(pozycja.X + 60, pozycja.Y + 4), spriteBatch, fade, -1);
                }
                else
                {
                    // Without focus, the icon's colour channels drop to 90% of fade while alpha
                    // stays at fade, which dims it.
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["but_icons/" + grafika], pozycja, new Color((int)(fade * 0.9f), (int)(fade * 0.9f), (int)(fade * 0.9f), fade));
                    if (ilosc > 0) spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["but_icons/but_zaz"], pozycja, new Color(fade, fade, fade, fade));
                    if (rodzaj == 2 && ilosc > 0) C_Czcionka.PobierzCzionki().Napisz("FontP7", ilosc.ToString(), 0.8f, new Vector2(pozycja.X + 60, pozycja.Y + 4), spriteBatch, fade, -1);
                }
            }
        }

        public override void Czynnosc()
        {
            bool najechanie_kursorem = false;

            // The hover test includes the edges, from pozycja to pozycja plus wymiar on each axis.
            if (C_Mysz.PobierzMysz().Stan().X >= pozycja.X)
                if (C_Mysz.PobierzMysz().Stan().X <= pozycja.X + wymiar.X)
                    if (C_Mysz.PobierzMysz().Stan().Y >= pozycja.Y)
                        if (C_Mysz.PobierzMysz().Stan().Y <= pozycja.Y + wymiar.Y)
                            najechanie_kursorem = true;                        

            // Clicks and hover are handled only while the control has focus.
            if (fokus)
            {
                if (najechanie_kursorem && !ukryta)
                    ((C_Label)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("opis")).napis = napis;

                if (rodzaj == 1)
                {
                    // A purchase needs perta7 of at least cena even when the item is already
                    // bought. A repeat click then leaves perta7 unchanged, since only the step
                    // from 0 to 1 charges.
                    if (najechanie_kursorem && C_Mysz.PobierzMysz().Klik(0) && C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].perta7 >= cena)
                    {
                        if (ilosc == 0) C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].perta7 -= cena;
                        ilosc = 1;
                    }
                    // Klik(2) refunds exactly one cena and plays the button sound.
                    if (najechanie_kursorem && C_Mysz.PobierzMysz().Klik(2) && ilosc == 1)
                    {
                        C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].perta7 += cena;
                        ilosc = 0;
                        C_Muzyka.PobierzMuzyke().OdtworzDzwiek("button", 1f, 0f);
                    }
                }

                if (rodzaj == 2)
                {
                    // Each click buys one more. With perta7 500 and cena 200, two clicks give
                    // ilosc 2 and perta7 100, and a third click is refused.
                    if (najechanie_kursorem && C_Mysz.PobierzMysz().Klik(0) && C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].perta7 >= cena)
                    {
                        ilosc++;
                        C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].perta7 -= cena;
                    }
                    // Each click refunds one item, down to 0.
                    if (najechanie_kursorem && C_Mysz.PobierzMysz().Klik(2) && ilosc > 0)
                    {
                        ilosc--;
                        C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].perta7 += cena;
                        C_Muzyka.PobierzMuzyke().OdtworzDzwiek("button", 1f, 0f);
                    }
                }

            }            
        }
    }
}
