/*
 * Shows a minimap preview of a chosen map, centred in a 200 by 175 area, with a numbered marker at
 * each start location. Loading is deferred: PrzeladujMape marks the preview unloaded and stores
 * the file name, and the next Narysuj call on a visible control builds a new C_Mapa through
 * ZaladujMape. ZaladujMape can also be called directly to load at once. Until a load has happened
 * nothing is drawn and ZwrocLiczbeGraczy reports 0.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    //Kontrolka, na której będzie widoczny podgląd aktualnie wybranej mapy
    public class C_PodgladMapy : C_Kontrolka
    {
        //Obecna mapa - do pokazywania przez kontrolkę
        private C_Mapa temp_mapa;
        //Czy obecna mapa załadowana?
        private bool zaladowana;
        //Nazwa pliku mapy do załadowania
        private string dozaladowania;

        //Konstruktor
        public C_PodgladMapy(string nazwa_kontrolki, Vector2 pozycja_kontrolki)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            this.sterowalna = false;
            this.zaladowana = false;
            this.dozaladowania = "";
        }

        //Funkcja rysująca podgląd
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!this.ukryta)
            {
                if (zaladowana)
                {
                    //Wyśrodkowanie na kontrolce
                    int wyrownanie_x = (200 - temp_mapa.wymiar.X) / 2;
                    // Centres the minimap in the 200 by 175 area; e.g. a map 128 wide gives (200 -
                    // 128) / 2 = 36 pixels of left margin.
                    int wyrownanie_y = (175 - temp_mapa.wymiar.Y) / 2;
                    spriteBatch.Draw(temp_mapa.minimapa2d, pozycja + new Vector2(wyrownanie_x, wyrownanie_y), new Color(fade, fade, fade, fade));
                    
                    for (int a = 0; a < temp_mapa.startowiska.Count(); a++)
                    {
                        // Start locations are in minimap pixels; each marker and its number are
                        // drawn 5 by 6 pixels up and left of the location, numbered from 1.
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["podgladmapy/podglad_start"], pozycja + new Vector2(wyrownanie_x, wyrownanie_y) - new Vector2(5, 6) + new Vector2(temp_mapa.startowiska[a].X, temp_mapa.startowiska[a].Y), new Color(fade, fade, fade, fade));
                        C_Czcionka.PobierzCzionki().Napisz("FontPX", (a + 1).ToString(), 0.7f, pozycja + new Vector2(wyrownanie_x, wyrownanie_y) - new Vector2(5, 6) + new Vector2(temp_mapa.startowiska[a].X, temp_mapa.startowiska[a].Y), spriteBatch, fade, 100);
                        // The number is written a second time, smaller and at a 3 by 4 offset,
                        // over the first one.
                        C_Czcionka.PobierzCzionki().Napisz("FontPX", (a + 1).ToString(), 0.5f, pozycja + new Vector2(wyrownanie_x, wyrownanie_y) - new Vector2(3, 4) + new Vector2(temp_mapa.startowiska[a].X, temp_mapa.startowiska[a].Y), spriteBatch, fade, 0);
                    }
                }
                else
                {
                    //Mapa czeka na załadowanie
                    if (dozaladowania != "")
                    {
                        // Loading happens only while the control is visible, so a queued map waits
                        // until it is shown.
                        ZaladujMape(dozaladowania);
                    }
                }
            }
        }

        //Funkcja ładowania mapy
        public void ZaladujMape(string nazwa)
        {
            temp_mapa = new C_Mapa();
            temp_mapa.ZaladujMape(nazwa);
            zaladowana = true;
        }

        //Funkcja przeładowywania mapy
        public void PrzeladujMape(string nazwa)
        {
            // The previous map stays in temp_mapa but is no longer drawn or counted until the new
            // load.
            zaladowana = false;
            dozaladowania = nazwa;
        }

        //Zwraca maksimum graczy mapy
        public int ZwrocLiczbeGraczy()
        {
            if (zaladowana)
            {
                return temp_mapa.iloscgraczy;
            }
            else
            {
                return 0;
            }
        }
    }
}
