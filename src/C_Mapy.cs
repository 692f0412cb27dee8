/*
 * Lists the .d2m files in the Maps folder as a column of names and highlights the row at index
 * zaznaczenie. A left click inside the control does not change the highlight itself. It works out
 * the row under the cursor and sends that index through the network client. Zaznacz_mape applies
 * an index: it plays a sound, stores the index and reloads the map preview on the server screen.
 * Drawing, clicking and Aktualna_mapa all index the same sorted array, so an index always names
 * the same file.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    public class C_Mapy : C_Kontrolka
    {
        /// <summary>
        /// Index into lista_plikow of the highlighted map; it starts at the first sorted file.
        /// </summary>
        private int zaznaczenie;
        private string[] lista_plikow;

        public C_Mapy(string nazwa_kontrolki, Vector2 pozycja_kontrolki)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            sterowalna = false;

            //Pobierz liste plików z folderu Maps
            lista_plikow = System.IO.Directory.GetFiles("Maps/", "*.d2m");
            // Sorted so that every copy lists the maps in the same order, as the lobby sends an index.
            Array.Sort(lista_plikow, StringComparer.Ordinal);
            zaznaczenie = 0;
            // Clickable box used by Czynnosc; with 30-pixel rows its 180-pixel height covers about
            // six rows.
            wymiar = new Vector2(915, 180);
        }

        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (!ukryta)
            {
                for (int i = 0; i < lista_plikow.Count(); i++)
                {
                    if (zaznaczenie == i)
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["wybranie"], pozycja + new Vector2(2, 30 * i + 5), new Color(fade, fade, fade, fade));
                        // Substring(5, Length - 9) strips the 5-character folder prefix and the
                        // 4-character extension, e.g. "Maps/arena.d2m" gives "arena".
                        C_Czcionka.PobierzCzionki().Napisz("FontPX", lista_plikow[i].Substring(5, lista_plikow[i].Length - 9), 1, pozycja + new Vector2(5, 30 * i + 10), spriteBatch, fade, 100);
                    }
                    else
                    {
                        C_Czcionka.PobierzCzionki().Napisz("FontPX", lista_plikow[i].Substring(5, lista_plikow[i].Length - 9), 1, pozycja + new Vector2(5, 30 * i + 10), spriteBatch, fade, 7);
                    }
                }
            }
        }
        public override void Czynnosc()
        {
            if (enabled && !ukryta)
            {
                int wiersz;
                bool ponad = false;

                // Sets ponad only when the cursor lies inside the box from pozycja to pozycja plus
                // wymiar, edges included.
                if (C_Mysz.PobierzMysz().Stan().X >= pozycja.X) if (C_Mysz.PobierzMysz().Stan().X <= pozycja.X + wymiar.X) if (C_Mysz.PobierzMysz().Stan().Y >= pozycja.Y) if (C_Mysz.PobierzMysz().Stan().Y <= pozycja.Y + wymiar.Y) ponad = true;
                if (ponad)
                {
                    if (C_Mysz.PobierzMysz().Klik(0))
                    {
                        // Subtracts the 5-pixel row offset and divides by the 30-pixel row height,
                        // e.g. a cursor 70 px below the top gives (70 - 5) / 30 = 2. Integer
                        // division truncates toward zero, so the top 5 pixels also give row 0.
                        wiersz = (int)(C_Mysz.PobierzMysz().Stan().Y - ((pozycja.Y) + 5)) / 30;
                        if (wiersz >= 0 && wiersz < lista_plikow.Count()) C_Siec.PobierzSiec().klient.WyslijZaznaczMape(wiersz);
                    }
                }
            }
        }
        /// <summary>
        /// numer must be a valid index into lista_plikow; it is not range-checked here.
        /// </summary>
        public void Zaznacz_mape(int numer)
        {
            C_Muzyka.PobierzMuzyke().OdtworzDzwiek("button", 1f, 0f);
            zaznaczenie = numer;
            ((C_PodgladMapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("podgladmapy")).PrzeladujMape(lista_plikow[zaznaczenie].Substring(5, lista_plikow[zaznaczenie].Length - 9));
        }
        public string Aktualna_mapa() { return lista_plikow[zaznaczenie].Substring(5, lista_plikow[zaznaczenie].Length - 9); }
    }
}
