/*
 * Turns mouse input on the battle map into unit selection and orders for the local player each
 * frame, and draws the drag rectangle. Obsluga first converts the cursor to a grid cell. It then
 * drops selected units that vanished or whose cell no longer has fog value 2. Next it issues move,
 * attack or reinforcement orders for the current selection, and only after that does it update the
 * selection, so a click on empty ground moves the old selection instead of clearing it. The
 * selection list, the grid cell, the on-map flag and the schowek mode are shared by all these
 * steps and by the minimap and build entry points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    class C_Interakcja
    {
        /// <summary>
        /// Holds keys into the unit dictionary jednostki.jednostki; an entry can outlive its unit,
        /// so every use checks ContainsKey before reading the unit.
        /// </summary>
        public List<int> zaznaczone;//lista z indeksami zaznaczonych jednostek
        /// <summary>
        /// Map cell under the cursor, recomputed every frame in Odswierz; it is a grid cell, not a
        /// pixel position, unlike the drag rectangle.
        /// </summary>
        Point pole_myszy;//pozycja myszy na zdefiniowanej siatce
        /// <summary>
        /// All map click handling and the drag frame are skipped while this is false.
        /// </summary>
        bool mysz_na_mapie;//zmienna obrazujaca czy mysz znajduje się w obsarze mapy
        /// <summary>
        /// While not Pusty, normal move and attack orders are not read and the next valid left
        /// click is used for the special order; a right click on the map resets it.
        /// </summary>
        public E_Schowek schowek;//schowek służący do zlecania rozkazów specjalnych

        /// <summary>
        /// Starts with an empty selection, cell (0,0), the cursor treated as off the map and no
        /// special order pending.
        /// </summary>
        public C_Interakcja()
        {
            pole_myszy = new Point();
            zaznaczone = new List<int>();
            mysz_na_mapie = false;
            schowek = E_Schowek.Pusty;
        }
        
        //metoda obsługująca interakcję z jednostkami (zaznaczanie i wydawanie rozkazów)
        public void Obsluga()
        {
            // Odswierz must run first because both later steps read pole_myszy and mysz_na_mapie
            // for this frame and expect the selection already pruned.
            Odswierz();
            WydawanieRozkazow();
            ZaznaczenieJednostek();
        }

        //odświeżanie co kadr
        private void Odswierz()
        {
            // Pixel coordinates are divided by 32 with integer division and offset by the camera
            // cell. Example: camera at (10,5) and mouse at (100,70) give cell (10+3, 5+2) =
            // (13,7).
            pole_myszy.X = C_Potyczka.PobierzPotyczke().kamera.pozycja.X + C_Mysz.PobierzMysz().Stan().X / 32;
            pole_myszy.Y = C_Potyczka.PobierzPotyczke().kamera.pozycja.Y + C_Mysz.PobierzMysz().Stan().Y / 32;

            // The map area is pixel X from 0 up to but excluding 1056 and pixel Y from 0 to 768
            // inclusive; a cursor outside it disables all map clicks this frame.
            if (C_Mysz.PobierzMysz().Stan().X < 1056 && C_Mysz.PobierzMysz().Stan().X >= 0 && C_Mysz.PobierzMysz().Stan().Y <= 768 && C_Mysz.PobierzMysz().Stan().Y >= 0) mysz_na_mapie = true;
            else mysz_na_mapie = false;
            
            // Pruning runs here so that the order and selection steps later in the frame only see
            // units that still exist.
            SprawdzZaznaczenie();
        }

        //sprawdzanie czy jednostki zaznaczone istnieją nadal
        private void SprawdzZaznaczenie()
        {
            // A selected unit is kept only if it still exists and the local player's fog value at
            // its cell is 2; an existing unit that fails this is also unmarked through
            // OdznaczJednostke before removal.
            foreach (int i in zaznaczone)
            {
                // The dictionary is locked for each unit, so the existence check and the fog
                // lookup by that unit's position read the same entry.
                lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                {
                    if (C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(i))
                    {
                        if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[C_Potyczka.PobierzPotyczke().jednostki.jednostki[i].PozycjaP.X, C_Potyczka.PobierzPotyczke().jednostki.jednostki[i].PozycjaP.Y] == 2)
                        {
                            continue;
                        }
                        else
                        {
                            C_Potyczka.PobierzPotyczke().jednostki.OdznaczJednostke(i);
                            zaznaczone.Remove(i);
                            // Removing from the list being enumerated would make the next foreach
                            // step throw, so the loop stops after one removal and further stale
                            // entries go on later frames. Example: with selection [3, 7, 9] where
                            // 7 and 9 are gone, 7 is removed this frame and 9 the next.
                            break;
                        }
                    }
                    else
                    {
                        // A unit missing from the dictionary is only dropped from the list, since
                        // there is nothing left to unmark.
                        zaznaczone.Remove(i);
                        break;
                    }
                }
            }
        }

        //wydawanie rozkazow
        private void WydawanieRozkazow()
        {
            if (schowek == E_Schowek.Pusty)
            {
                //rozkaz idź
                if (mysz_na_mapie && C_Mysz.PobierzMysz().Klik(0) && !C_Mysz.PobierzMysz().Przeciaga())
                {
                    // A move is sent when the cell holds no unit or its fog value is not 2; a
                    // click on a unit in a cell with fog value 2 goes to the attack branch
                    // instead, so move and attack never both fire for one click.
                    if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1) == -1 || C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[pole_myszy.X, pole_myszy.Y] != 2)
                    {
                        foreach (int i in zaznaczone)
                        {
                            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                            {
                                // Only selected units of the local player's colour receive the
                                // order, so a selected foreign unit is skipped.
                                if (C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(i) && C_Potyczka.PobierzPotyczke().jednostki.jednostki[i].kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor)
                                {
                                    //wyślij rozkaz
                                    C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijIdz(i, pole_myszy);
                                }
                            }
                        }
                        // Cursor kind 2 is set whenever the selection is non-empty, whether or not
                        // any order was sent.
                        if (zaznaczone.Count > 0) C_Mysz.PobierzMysz().UstawRodzaj(2);//animacja
                    }
                }

                //rozkaz atakuj
                if (mysz_na_mapie && C_Mysz.PobierzMysz().Klik(0) && !C_Mysz.PobierzMysz().Przeciaga() && C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor) == -1 &&
                    C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[pole_myszy.X, pole_myszy.Y] == 2 && zaznaczone.Count > 0 && C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1) != -1)
                {
                    // This branch needs a plain click on a cell with fog value 2 that holds a unit
                    // but none of the player's colour, with a non-empty selection; the unit there
                    // must also count as Wrog against the player's colour, otherwise nothing is
                    // sent.
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                    {
                        if (C_Potyczka.PobierzPotyczke().jednostki.Relacja(C_Potyczka.PobierzPotyczke().jednostki.jednostki[C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1)].kolor, C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor) == E_Relacja.Wrog)
                        {
                            // Every existing, player-owned selected unit receives the same target,
                            // the unit index found at the clicked cell, all under the one lock
                            // taken above.
                            foreach (int i in zaznaczone)
                            {
                                if (C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(i) && C_Potyczka.PobierzPotyczke().jednostki.jednostki[i].kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor)
                                {
                                    //wyślij rozkaz
                                    C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijAtak(i, C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1));
                                }
                            }
                        }
                    }
                }
            }

            // The reinforcement order uses the same target rule as a move, but only selected
            // Commander units of the player's colour send it.
            if (schowek == E_Schowek.PrzyslijPosilki && mysz_na_mapie && C_Mysz.PobierzMysz().Klik(0) && !C_Mysz.PobierzMysz().Przeciaga())
            {
                //rozkaz idź
                
                    if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1) == -1 || C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[pole_myszy.X, pole_myszy.Y] != 2)
                    {
                        foreach (int i in zaznaczone)
                        {
                            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                            {
                                if (C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(i) && C_Potyczka.PobierzPotyczke().jednostki.jednostki[i].rodzaj == E_RodzajJednostki.Commander && C_Potyczka.PobierzPotyczke().jednostki.jednostki[i].kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor)
                                {
                                    //wyślij rozkaz
                                    C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijPrzyslijPosilki(i, pole_myszy);
                                }
                            }
                        }
                        if (zaznaczone.Count > 0) C_Mysz.PobierzMysz().UstawRodzaj(2);
                        // The special mode is cleared only after a valid target cell; a click on a
                        // unit in a cell with fog value 2 leaves schowek set so the player can
                        // click again.
                        schowek = E_Schowek.Pusty;
                    }
                
            }
        }

        //obsługa wydawania rozkazów przez mini mapę
        public void WydawanieRozkazowMinimapy(Point pozycja_myszy)
        {
             //rozkaz idź
            if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pozycja_myszy, -1) == -1 || C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[pozycja_myszy.X, pozycja_myszy.Y] != 2)
            {
                // Uses the same move rule as a map click on a cell supplied by the caller; there
                // is no on-map or schowek check here, and schowek is left unchanged.
                foreach (int i in zaznaczone)
                {
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                    {
                        if (C_Potyczka.PobierzPotyczke().jednostki.jednostki.ContainsKey(i) && C_Potyczka.PobierzPotyczke().jednostki.jednostki[i].kolor == C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor)
                        {
                            //wyślij rozkaz
                            C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijIdz(i, pozycja_myszy);
                        }
                    }
                }
                if (zaznaczone.Count > 0) C_Mysz.PobierzMysz().UstawRodzaj(2);//animacja
            }
        }

        //metoda pomocnicza do wyrzucania indeksów jednostek np. kiedy znikają jednostki
        public void WyrzucZZaznaczenie(int indeks)
        {
            // Removes the index without calling OdznaczJednostke, unlike the pruning in
            // SprawdzZaznaczenie; an index not in the list leaves it unchanged.
            if (zaznaczone.Contains(indeks))
            {
                zaznaczone.Remove(indeks);
            }
        }

        //mechanizm zaznaczania jednostek
        private void ZaznaczenieJednostek()
        {
            // Filled from mouse positions only in the drag branch; it holds screen pixels, not
            // grid cells.
            Rectangle prostokat_zaznaczania = new Rectangle(0, 0, 1, 1);
            //mechanizm animacji
            if (mysz_na_mapie && C_Mysz.PobierzMysz().klatka == 2)//PobierzMysz().klatka == 2 oznacza że animacja wyłączona
            {
                // Hover feedback only replaces cursor kinds 0 and 4, so a kind set by an order or
                // selection is kept. Over a player's unit the kind becomes 0; over another unit in
                // a cell with fog value 2 it becomes 4; over neither it stays as it was.
                if (C_Mysz.PobierzMysz().rodzaj == 0 || C_Mysz.PobierzMysz().rodzaj == 4)
                {
                    if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor) != -1)
                    {
                        C_Mysz.PobierzMysz().UstawRodzaj(0);
                    }
                    else if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1) != -1 && C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[pole_myszy.X, pole_myszy.Y] == 2)
                    {
                        C_Mysz.PobierzMysz().UstawRodzaj(4);
                    }
                }
            }

            //przerwanie zaznaczenia
            if (mysz_na_mapie && C_Mysz.PobierzMysz().Klik(2))
            {
                // A right click on the map unmarks and empties the selection, switches the tab
                // control to tab 1 and cancels any pending special order.
                OdznaczJednostki();
                zaznaczone.Clear();
                ((C_Zakladki)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladki")).PokazZakladke(1);
                schowek = E_Schowek.Pusty;
            }

            //zaznaczenie gracza w lewo
            if (mysz_na_mapie && C_Mysz.PobierzMysz().Klik(0) && !C_Mysz.PobierzMysz().Przeciaga() && C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[pole_myszy.X, pole_myszy.Y] == 2) //tak samo jak klasyczne zaznaczenie, tylko dodatkowo sprawdza widoczność pola myszy na mapie
            {
                // On a cell with fog value 2, a player's unit replaces the selection with the unit
                // from the unfiltered lookup, marked as own. With a selection already held, a
                // click on another unit only sets cursor kind 5 and keeps the selection, since the
                // attack was sent earlier this frame. With nothing selected, any unit there is
                // selected with wroga true.
                if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor) != -1)
                {
                    OdznaczJednostki();
                    zaznaczone.Clear();
                    zaznaczone.Add(C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1));
                    ZaznaczJednostki();
                    C_Mysz.PobierzMysz().UstawRodzaj(1);
                }
                else if (zaznaczone.Count > 0)
                {
                    if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1) != -1) C_Mysz.PobierzMysz().UstawRodzaj(5);
                }
                else if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1) != -1)
                {
                    OdznaczJednostki();
                    zaznaczone.Clear();
                    zaznaczone.Add(C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiNaPozycji(pole_myszy, -1));
                    ZaznaczJednostki(true);
                    C_Mysz.PobierzMysz().UstawRodzaj(1);
                }
            }

            //zaznaczenie gracza w prawo
            if (mysz_na_mapie && C_Mysz.PobierzMysz().Klik(0) && C_Mysz.PobierzMysz().Przeciaga())
            {
                // The rectangle spans from PresStan to Stan in whichever direction the drag went.
                // Example: PresStan (200,150) and Stan (120,180) give X 120, Width 80, Y 150,
                // Height 30.
                if (C_Mysz.PobierzMysz().PresStan().X < C_Mysz.PobierzMysz().Stan().X)
                {
                    prostokat_zaznaczania.X = C_Mysz.PobierzMysz().PresStan().X;
                    prostokat_zaznaczania.Width = C_Mysz.PobierzMysz().Stan().X - C_Mysz.PobierzMysz().PresStan().X;
                }
                else
                {
                    prostokat_zaznaczania.X = C_Mysz.PobierzMysz().Stan().X;
                    prostokat_zaznaczania.Width = C_Mysz.PobierzMysz().PresStan().X - C_Mysz.PobierzMysz().Stan().X;
                }
                if (C_Mysz.PobierzMysz().PresStan().Y < C_Mysz.PobierzMysz().Stan().Y)
                {
                    prostokat_zaznaczania.Y = C_Mysz.PobierzMysz().PresStan().Y;
                    prostokat_zaznaczania.Height = C_Mysz.PobierzMysz().Stan().Y - C_Mysz.PobierzMysz().PresStan().Y;
                }
                else
                {
                    prostokat_zaznaczania.Y = C_Mysz.PobierzMysz().Stan().Y;
                    prostokat_zaznaczania.Height = C_Mysz.PobierzMysz().PresStan().Y - C_Mysz.PobierzMysz().Stan().Y;
                }

                //uzupełniamy nasze zaznaczone wszystkimi jednostkami z obszaru zaznaczenia
                if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiWObszarze(prostokat_zaznaczania, C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor).Length > 0)
                {
                    // The player's own units in the rectangle take priority; only when there are
                    // none is the selection filled with any units inside and marked with wroga
                    // true. A rectangle with no units keeps the old selection.
                    OdznaczJednostki();
                    zaznaczone.Clear();
                    zaznaczone.AddRange(C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiWObszarze(prostokat_zaznaczania, C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].kolor));
                    ZaznaczJednostki();
                    C_Mysz.PobierzMysz().UstawRodzaj(1);
                }
                else if (C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiWObszarze(prostokat_zaznaczania, -1).Length > 0)
                {
                    OdznaczJednostki();
                    zaznaczone.Clear();
                    zaznaczone.AddRange(C_Potyczka.PobierzPotyczke().jednostki.ZwrocIndeksJednostkiWObszarze(prostokat_zaznaczania, -1));
                    ZaznaczJednostki(true);
                    C_Mysz.PobierzMysz().UstawRodzaj(1);
                }
            }

            //mechanizm zaznaczania punktowanego obiektu (wszystkie kategorie)
            if (mysz_na_mapie && C_Mysz.PobierzMysz().Klik(0) && !C_Mysz.PobierzMysz().Przeciaga() && zaznaczone.Count == 0 && C_Potyczka.PobierzPotyczke().mapa.ZwrocObiektNaPozycji(pole_myszy) != null)
            {
                // Map objects react only when the selection is still empty after the steps above,
                // so a click that just selected a unit never also triggers the object in that
                // cell.
                C_Potyczka.PobierzPotyczke().mapa.ZwrocObiektNaPozycji(pole_myszy).Klikniety();
            }
        }

        //odznaczanie jednostek
        private void OdznaczJednostki()
        {
            // Only unmarks the units; callers clear the list afterwards, so unmarking must happen
            // while the indices are still there.
            for (int i = 0; i < zaznaczone.Count; i++)
            {
                C_Potyczka.PobierzPotyczke().jednostki.OdznaczJednostke(zaznaczone[i]);
            }
        }

        //zaznaczanie jednostek
        private void ZaznaczJednostki(bool wroga = false)
        {
            ((C_Zakladki)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladki")).PokazZakladke(0);
            // Tab 0 is shown before marking. wroga is passed to every ZaznaczJednostke call and is
            // true for selections made when no unit of the player's colour was hit.
            for (int i = 0; i < zaznaczone.Count; i++)
            {
                C_Potyczka.PobierzPotyczke().jednostki.ZaznaczJednostke(zaznaczone[i], wroga);
            }
        }

        //wydawanie zamówienia na budowę
        public void ZbudujJednostki(int i = 0)
        {
            // Reads the ordered unit kinds from the production tab, then clears its orders. Each
            // entry in the list produces one WyslijBudowe call, so a kind listed twice is ordered
            // twice and an empty list sends nothing.
            List<E_RodzajJednostki> produkcja = ((C_zakladka1)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka1")).ZwrocListe();
            ((C_zakladka1)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("zakladka1")).WyczyscZamowienia();
            foreach (E_RodzajJednostki j in produkcja)
            {
                C_Potyczka.PobierzPotyczke().obslugarozkazow.WyslijBudowe(j);
            }
        }

        //rysowanie interface'u interakcji (np. zaznaczanie jednostek)
        public void NarysujInterface(SpriteBatch spriteBatch)
        {
            // The frame is drawn only while the left button is held and dragging over the map
            // area; its rectangle is normalised the same way as in the drag selection.
            if (mysz_na_mapie)
            {
                //rysowanie zaznaczenia jednostek
                if (C_Mysz.PobierzMysz().Stan().LeftButton == ButtonState.Pressed && C_Mysz.PobierzMysz().Przeciaga())
                {
                    Rectangle prostokat_zaznaczania = new Rectangle(0, 0, 1, 1);
                    if (C_Mysz.PobierzMysz().PresStan().X < C_Mysz.PobierzMysz().Stan().X)
                    {
                        prostokat_zaznaczania.X = C_Mysz.PobierzMysz().PresStan().X;
                        prostokat_zaznaczania.Width = C_Mysz.PobierzMysz().Stan().X - C_Mysz.PobierzMysz().PresStan().X;
                    }
                    else
                    {
                        prostokat_zaznaczania.X = C_Mysz.PobierzMysz().Stan().X;
                        prostokat_zaznaczania.Width = C_Mysz.PobierzMysz().PresStan().X - C_Mysz.PobierzMysz().Stan().X;
                    }
                    if (C_Mysz.PobierzMysz().PresStan().Y < C_Mysz.PobierzMysz().Stan().Y)
                    {
                        prostokat_zaznaczania.Y = C_Mysz.PobierzMysz().PresStan().Y;
                        prostokat_zaznaczania.Height = C_Mysz.PobierzMysz().Stan().Y - C_Mysz.PobierzMysz().PresStan().Y;
                    }
                    else
                    {
                        prostokat_zaznaczania.Y = C_Mysz.PobierzMysz().Stan().Y;
                        prostokat_zaznaczania.Height = C_Mysz.PobierzMysz().PresStan().Y - C_Mysz.PobierzMysz().Stan().Y;
                    }

                    //rysowanie tylko ramek
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["pixel"], new Rectangle(prostokat_zaznaczania.X, prostokat_zaznaczania.Y, prostokat_zaznaczania.Width, 1), Color.White);//górna
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["pixel"], new Rectangle(prostokat_zaznaczania.X, prostokat_zaznaczania.Y, 1, prostokat_zaznaczania.Height), Color.White);//lewa
                    // Each edge is a 1-pixel strip of the pixel texture; the bottom and right
                    // strips are one pixel longer so they meet at the far corner. Example: for
                    // (120,150,80,30) the bottom strip starts at (120,180) with width 81 and the
                    // right strip at (200,150) with height 31.
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["pixel"], new Rectangle(prostokat_zaznaczania.X, prostokat_zaznaczania.Y + prostokat_zaznaczania.Height, prostokat_zaznaczania.Width + 1, 1), Color.White);//dolna
                    spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["pixel"], new Rectangle(prostokat_zaznaczania.X + prostokat_zaznaczania.Width, prostokat_zaznaczania.Y, 1, prostokat_zaznaczania.Height + 1), Color.White);//prawa
                }
            }
        }
    }
}
