/*
 * Loads a map from a binary file read as 16-bit values. The values hold, in order, the player
 * count, the start points, the objects, a terrain code, the map size and five values per cell.
 * Terrain tables and a one-pixel-per-cell minimap are built from the cells. The visible part of
 * the map is then drawn as 32-pixel tiles offset by the camera, in the layer passes the caller
 * asks for. Obsluga advances a shared animation frame (1 to 7) that every tile drawing call puts
 * into its resource key, and every method that touches the object list locks that list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.IO;

namespace DC2
{
    /// <summary>
    /// One map cell: a back tile index with its mirror flag, an optional front tile with its own
    /// mirror flag, and state flags set after construction.
    /// </summary>
    class C_Pole
    {
        public int warstwa_tyl;
        public bool odbicie_tyl;
        public int warstwa_przod;
        public bool odbicie_przod;
        public bool druga_warstwa;
        /// <summary>
        /// The constructor leaves this false; ZaladujMape sets it from the terrain blocking table
        /// once the cell exists.
        /// </summary>
        public bool blokada;
        public bool zajete;
        /// <summary>
        /// Starts at -1, and WyzerujTrasy puts it back to -1 on every cell.
        /// </summary>
        public int agwiazdka;
        /// <summary>
        /// Arguments come in the same order as the five per-cell values in the map file, and each
        /// int flag becomes true only when it equals exactly 1, so 0, 2 or any other value gives
        /// false.
        /// </summary>
        public C_Pole(int war1, int odbicie1, int czy2, int war2, int odbicie2)
        {
            agwiazdka = -1;
            zajete = false;
            warstwa_tyl = war1;
            if (odbicie1 == 1) odbicie_tyl = true;
            else odbicie_tyl = false;
            if (czy2 == 1) druga_warstwa = true;
            else druga_warstwa = false;
            warstwa_przod = war2;
            if (odbicie2 == 1) odbicie_przod = true;
            else odbicie_przod = false;
        }
        /// <summary>
        /// Free only when neither occupied nor blocked; either flag on its own makes the cell
        /// unavailable.
        /// </summary>
        public bool Wolne()
        {
            if (zajete == false && blokada==false)
                return true;
            return false;
        }
    }
    class C_Mapa
    {
        string nazwa;
        public string rodzaj_terenu;
        /// <summary>
        /// Animation frame put into tile resource keys; it cycles from 1 through 7.
        /// </summary>
        int klatka;
        /// <summary>
        /// Ticks left before the next frame change, counted down by Obsluga.
        /// </summary>
        int interwal;

        public int iloscgraczy;
        public Point[] startowiska;
        public Point wymiar;
        public C_Pole[,] pola;
        /// <summary>
        /// Flag per tile index taken from the .ter file; a value of 1 marks that tile as blocking.
        /// </summary>
        int[] blokady;
        /// <summary>
        /// Drawing layer per tile index taken from the .blc file; NarysujMape compares it with its
        /// warstwa argument.
        /// </summary>
        int[] warstwy_graficzne;
        SpriteBatch minimapa;
        public RenderTarget2D minimapa2d;
        /// <summary>
        /// Every method here that touches this list locks the list itself, so adding, updating,
        /// drawing and lookups never run over it at the same time.
        /// </summary>
        public List<C_Obiekt> obiekty;

        /// <summary>
        /// Walks the decoded values with the single cursor k, so each section must come in exact
        /// order: player count, two values per start point, object count, eight values per object,
        /// terrain code, width and height, then five values per cell, row by row with x inner.
        /// Terrain tables must be loaded before the cells, because blocking is looked up while
        /// cells are built, and the minimap comes last because it reads the finished cells.
        /// </summary>
        public void ZaladujMape(string nazwa_mapy)
        {
            int k=0;
            klatka = 1;
            // The first frame change comes after 6 ticks; Obsluga resets the countdown to 9 from
            // then on.
            interwal = 6;
            nazwa = nazwa_mapy;
            minimapa = new SpriteBatch(Game1.PobierzGame().GraphicsDevice);
            obiekty = new List<C_Obiekt>();
            int[] dane;
            dane = WyznaczInt16(WczytajPlikBinarny("Maps/" + nazwa_mapy + ".d2m"));
            iloscgraczy=dane[0];k++;
            startowiska = new Point[iloscgraczy];
            for (int i = 0; i < iloscgraczy; i++)
            {
                startowiska[i] = new Point(dane[k], dane[k + 1]);
                k += 2;
            }
            int il = dane[k];k++;
            for (int i = 0; i < il; i++)
            {
                // Three of the eight record values are scaled on load: a stored 4 becomes 400 in
                // the third slot, 40 in the fifth and 400 in the sixth.
                DodajObiket(new O_Petra7(new Point(dane[k], dane[k + 1]), dane[k + 2] * 100, dane[k + 3], dane[k + 4] * 10, dane[k + 5] * 100, dane[k + 6], dane[k + 7]));
                k += 8;
            }
            // The k++ after the if runs whatever the code is; only code 0 sets "desert", and any
            // other code leaves rodzaj_terenu as it was, and that value names the terrain files
            // loaded next.
            if (dane[k] == 0) rodzaj_terenu = "desert";k++;
            wymiar = new Point(dane[k], dane[k + 1]);k+=2;
            pola = new C_Pole[wymiar.X, wymiar.Y];
            ZaladujTeren(rodzaj_terenu);
            ZaladujWarstwy(rodzaj_terenu);
            for (int j = 0; j < wymiar.Y; j++)
            {
                for (int i = 0; i < wymiar.X; i++)
                {
                    pola[i, j] = new C_Pole(dane[k], dane[k+1], dane[k+2], dane[k+3], dane[k+4]);
                    // A cell is blocked when its back or its front tile index is flagged 1 in
                    // blokady; the front index is checked even when druga_warstwa is false, so
                    // both indices must be smaller than the blokady length.
                    if (blokady[pola[i, j].warstwa_tyl] == 1 || blokady[pola[i, j].warstwa_przod] == 1) pola[i, j].blokada = true;
                    else pola[i, j].blokada = false;
                    k += 5;
                }
            }
            StworzMinimape();
        }
        public void DodajObiket(C_Obiekt nowy_obiekt)
        {
            lock (obiekty)
            {
                obiekty.Add(nowy_obiekt);
            }
        }
        public void NarysujObiekty(SpriteBatch spriteBatch)
        {
            lock (obiekty)
            {
                foreach (C_Obiekt obiekt in obiekty)
                {
                    obiekt.Narysuj(spriteBatch);
                }
            }
        }
        public void ObslugaObiektow()
        {
            lock (obiekty)
            {
                foreach (C_Obiekt obiekt in obiekty)
                {
                    obiekt.Obsluga();
                }
            }
        }
        public bool CzyTuJestZloze(Point gdzie)
        {
            lock (obiekty)
            {
                foreach (C_Obiekt obiekt in obiekty)
                {
                    if (obiekt.PozycjaP == gdzie && obiekt.typ == E_TypObiektu.Zloze)
                        return true;
                }
            }
            return false;
        }
        public C_Obiekt ZlozeZPozycji(Point gdzie)
        {
            lock (obiekty)
            {
                foreach (C_Obiekt obiekt in obiekty)
                {
                    if (obiekt.PozycjaP == gdzie && obiekt.typ == E_TypObiektu.Zloze)
                        return obiekt;
                }
            }
            return null;
        }
        public C_Obiekt ZwrocObiektNaPozycji(Point pozycja)
        {
            lock (obiekty)
            {
                foreach (C_Obiekt obiekt in obiekty)
                {
                    if (obiekt.PozycjaPoint() == pozycja)
                        return obiekt;
                }
            }
            return null;
        }
        /// <summary>
        /// One game tick. Right after loading, the frame moves to 2 on the 6th call and then
        /// changes every 9 calls, going back to 1 after 7; all objects are updated afterwards.
        /// </summary>
        public void Obsluga()
        {
            interwal--;
            if (interwal == 0)
            {
                klatka++;
                if (klatka > 7)klatka = 1;
                interwal = 9;
            }
            ObslugaObiektow();
        }
        private void ZaladujTeren(string rodzaj_terenu)
        {
            int[] dane;
            // The first value is the entry count N and the next N values are the flags; any values
            // past those are ignored.
            dane = WyznaczInt16(WczytajPlikBinarny("Maps/"+rodzaj_terenu+".ter"));
            blokady = new int[dane[0]];
            for (int i = 0; i < blokady.Length; i++)
                blokady[i] = dane[i+1];
        }
        private void ZaladujWarstwy(string rodzaj_terenu)
        {
            int[] dane;
            // There is no count header here: every decoded value becomes a layer entry.
            dane = WyznaczInt16(WczytajPlikBinarny("Maps/" + rodzaj_terenu + ".blc"));
            warstwy_graficzne = new int[dane.Length];
            for (int i = 0; i < warstwy_graficzne.Length; i++)
                warstwy_graficzne[i] = dane[i];
        }
        /// <summary>
        /// Draws each cell as one pixel by scaling the 32x32 tile into a 1x1 rectangle, always with
        /// frame 1. The back tile goes first and the front tile, if present, second, so the front
        /// covers the back.
        /// </summary>
        private void StworzMinimape()
        {
            minimapa2d = new RenderTarget2D(Game1.PobierzGame().graphics.GraphicsDevice, wymiar.X, wymiar.Y);
            // Drawing goes into the minimap target until End flushes the batch; only after that
            // does SetRenderTarget(null) switch back to the back buffer.
            Game1.PobierzGame().graphics.GraphicsDevice.SetRenderTarget(minimapa2d);
            Game1.PobierzGame().graphics.GraphicsDevice.Clear(Color.Black);
            minimapa.Begin();
            {
                String nazwa;
                for (int i = 0; i < wymiar.X; i++)
                {
                    for (int j = 0; j < wymiar.Y; j++)
                    {
                        nazwa = pola[i, j].warstwa_tyl.ToString();
                        // Pads the index to four digits: 7 becomes "0007", 42 becomes "0042", and
                        // 1234 stays as it is. The key then reads terrain\1\0042.
                        if (pola[i, j].warstwa_tyl < 10) nazwa = "0" + nazwa;
                        if (pola[i, j].warstwa_tyl < 100) nazwa = "0" + nazwa;
                        if (pola[i, j].warstwa_tyl < 1000) nazwa = "0" + nazwa;
                        if (pola[i, j].odbicie_tyl)
                            minimapa.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\1\\" + nazwa], new Rectangle(i, j, 1, 1), new Rectangle(0, 0, 32, 32), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        else
                            minimapa.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\1\\" + nazwa], new Rectangle(i, j, 1, 1), new Rectangle(0, 0, 32, 32), Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                        if (pola[i, j].druga_warstwa)
                        {
                            nazwa = pola[i, j].warstwa_przod.ToString();
                            if (pola[i, j].warstwa_przod < 10) nazwa = "0" + nazwa;
                            if (pola[i, j].warstwa_przod < 100) nazwa = "0" + nazwa;
                            if (pola[i, j].warstwa_przod < 1000) nazwa = "0" + nazwa;
                            if (pola[i, j].odbicie_przod)
                                minimapa.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\1\\" + nazwa], new Rectangle(i, j, 1, 1), new Rectangle(0, 0, 32, 32), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                            else
                                minimapa.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\1\\" + nazwa], new Rectangle(i, j, 1, 1), new Rectangle(0, 0, 32, 32), Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                        }
                    }
                }
            }
            minimapa.End();
            Game1.PobierzGame().GraphicsDevice.SetRenderTarget(null);
        }
        private byte[] WczytajPlikBinarny(string nazwa_pliku)
        {
            byte[] dane;
            dane = File.ReadAllBytes(nazwa_pliku);
            return dane;
        }
        /// <summary>
        /// Reads little-endian unsigned pairs, so the bytes 44 and 1 give 44 + 256 = 300, and
        /// values run from 0 to 65535; an odd trailing byte is dropped.
        /// </summary>
        private int[] WyznaczInt16(byte[] tablica_bajtow)
        {
            int[] wynik = new int[tablica_bajtow.Length / 2];
            for (int i = 0; i < tablica_bajtow.Length / 2; i++)
                wynik[i] = tablica_bajtow[i * 2] + 256 * tablica_bajtow[i * 2 + 1];
            return wynik;
        }
        public void WyzerujTrasy()
        {
            for (int i = 0; i < wymiar.Y; i++)
            {
                for (int j = 0; j < wymiar.X; j++)
                {
                    pola[j, i].agwiazdka = -1;
                }
            }
        }
        /// <summary>
        /// Draws 33 by 24 tiles, 1056 by 768 pixels, starting at the camera cell; with no bounds
        /// check the camera X must be at most wymiar.X−33 and Y at most wymiar.Y−24. Only tiles
        /// whose layer entry equals warstwa are drawn, so the caller draws layers in separate
        /// passes; front tiles also need druga_warstwa.
        /// </summary>
        public void NarysujMape(SpriteBatch spriteBatch, int warstwa)
        {
            {
                String nazwa;
                for (int i = 0; i < 33; i++)
                {
                    for (int j = 0; j < 24; j++)
                    {
                        int nowyi = i + C_Potyczka.PobierzPotyczke().kamera.pozycja.X;
                        int nowyj = j + C_Potyczka.PobierzPotyczke().kamera.pozycja.Y;
                        if (warstwy_graficzne[pola[nowyi, nowyj].warstwa_tyl] == warstwa)
                        {
                            nazwa = pola[nowyi, nowyj].warstwa_tyl.ToString();
                            if (pola[nowyi, nowyj].warstwa_tyl < 10) nazwa = "0" + nazwa;
                            if (pola[nowyi, nowyj].warstwa_tyl < 100) nazwa = "0" + nazwa;
                            if (pola[nowyi, nowyj].warstwa_tyl < 1000) nazwa = "0" + nazwa;
                            // Mirrored tiles need the rectangle overload to pass SpriteEffects,
                            // while the others use the position overload; both give 32 by 32
                            // pixels.
                            if (pola[nowyi, nowyj].odbicie_tyl)
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\" + klatka.ToString() + "\\" + nazwa], new Rectangle(i * 32, j * 32, 32, 32), new Rectangle(0, 0, 32, 32), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                            else
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\" + klatka.ToString() + "\\" + nazwa], new Vector2(i * 32, j * 32), Color.White);
                        }
                        if (pola[nowyi, nowyj].druga_warstwa && warstwy_graficzne[pola[nowyi, nowyj].warstwa_przod] == warstwa)
                        {
                            nazwa = pola[nowyi, nowyj].warstwa_przod.ToString();
                            if (pola[nowyi, nowyj].warstwa_przod < 10) nazwa = "0" + nazwa;
                            if (pola[nowyi, nowyj].warstwa_przod < 100) nazwa = "0" + nazwa;
                            if (pola[nowyi, nowyj].warstwa_przod < 1000) nazwa = "0" + nazwa;
                            if (pola[nowyi, nowyj].odbicie_przod)
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\" + klatka.ToString() + "\\" + nazwa], new Rectangle(i * 32, j * 32, 32, 32), new Rectangle(0, 0, 32, 32), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                            else
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\" + klatka.ToString() + "\\" + nazwa], new Vector2(i * 32, j * 32), Color.White);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws only layer-1 front tiles for a single screen row, and skips the row when it lies
        /// below the map's height; columns are not bounds-checked.
        /// </summary>
        public void NarysujMapeWiersz(SpriteBatch spriteBatch, int wiersz)
        {
            if (C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y)
            {
                String nazwa;
                for (int i = 0; i < 33; i++)
                {
                    int nowyi = i + C_Potyczka.PobierzPotyczke().kamera.pozycja.X;
                    if (pola[nowyi, C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz].druga_warstwa && warstwy_graficzne[pola[nowyi, C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz].warstwa_przod] == 1)
                    {
                        nazwa = pola[nowyi, C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz].warstwa_przod.ToString();
                        if (pola[nowyi, C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz].warstwa_przod < 10) nazwa = "0" + nazwa;
                        if (pola[nowyi, C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz].warstwa_przod < 100) nazwa = "0" + nazwa;
                        if (pola[nowyi, C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz].warstwa_przod < 1000) nazwa = "0" + nazwa;
                        if (pola[nowyi, C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + wiersz].odbicie_przod)
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\" + klatka.ToString() + "\\" + nazwa], new Rectangle(i * 32, wiersz * 32, 32, 32), new Rectangle(0, 0, 32, 32), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        else
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().bts[rodzaj_terenu + "\\" + klatka.ToString() + "\\" + nazwa], new Vector2(i * 32, wiersz * 32), Color.White);
                    }
                }
            }
        }
        /// <summary>
        /// Reads the local player's mgla_wojny through moj_indeks: 0 draws the full fog sprite, 1
        /// draws it as a half-transparent grey tint, and any other value draws nothing.
        /// </summary>
        public void NarysujMgleWojny(SpriteBatch spriteBatch)
        {
            {
                int nowyi;
                int nowyj;
                for (int i = 0; i < 33; i++)
                {
                    for (int j = 0; j < 24; j++)
                    {
                        nowyi = i + C_Potyczka.PobierzPotyczke().kamera.pozycja.X;
                        nowyj = j + C_Potyczka.PobierzPotyczke().kamera.pozycja.Y;
                        if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[nowyi, nowyj] == 0)
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["mgla\\0"], new Vector2(i * 32, j * 32), Color.White);
                        if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[nowyi, nowyj] == 1)
                            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["mgla\\0"], new Vector2(i * 32, j * 32), new Color(128,128,128,128));
                    }
                }
            }
        }
    }
}
