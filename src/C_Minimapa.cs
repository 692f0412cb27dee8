/*
 * Renders a minimap of the current skirmish map into an off-screen texture, one pixel per map
 * cell, and draws it centred in a 200×175 area with a frame at the camera position. Czynnosc
 * drives everything: it counts down interwal, rebuilds the texture through StworzMinimape
 * (terrain, then deposits, then units), copies the map size into wymiar and handles the mouse over
 * the image. Narysuj only draws the cached texture, so what it shows can be up to 60 Czynnosc
 * calls old. All map, fog, unit and camera data is read from the C_Potyczka singleton.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    /// <summary>
    /// Klasa pokazuje graficzną mapę 2D z graczami i ich bazami
    /// </summary>
    public class C_Minimapa : C_Kontrolka
    {
        /// <summary>
        /// Batch used only while drawing into the off-screen target; it is separate from the batch
        /// that Narysuj receives.
        /// </summary>
        SpriteBatch minimapa;
        /// <summary>
        /// Cached minimap image, sized to the map in cells; Narysuj draws it each frame.
        /// </summary>
        public RenderTarget2D minimapa2d;
    

        /// <summary>
        /// Calls of Czynnosc left until the next rebuild; the first rebuild comes after 10 calls,
        /// later ones every 60.
        /// </summary>
        int interwal;
        

        //----------------------

        public C_Minimapa(string nazwa_kontrolki, Vector2 pozycja_kontrolki)
            : base(nazwa_kontrolki, pozycja_kontrolki)
        {
            sterowalna = false;

            interwal = 10;



            // A 1×1 placeholder, so Narysuj has a valid texture before the first rebuild;
            // StworzMinimape disposes it when it replaces it.
            minimapa2d = new RenderTarget2D(Game1.PobierzGame().graphics.GraphicsDevice, 1, 1);

            minimapa = new SpriteBatch(Game1.PobierzGame().GraphicsDevice);
        }
        public override void Narysuj(SpriteBatch spriteBatch, int fade)
        {
            if (ukryta == false)
            {
                // Offsets centre the map image in a 200×175 box; for a 128×100 map, dx = 36 and dy
                // = 37 (integer division of 75). A map larger than the box gives a negative offset
                // and spills past pozycja.
                int dx = (200 - C_Potyczka.PobierzPotyczke().mapa.wymiar.X) / 2;
                int dy = (175 - C_Potyczka.PobierzPotyczke().mapa.wymiar.Y) / 2;

                spriteBatch.Draw(minimapa2d, pozycja + new Vector2(dx, dy), new Color(fade, fade, fade, fade));
                // The camera position is added unchanged because one minimap pixel equals one map
                // cell, the same scale Czynnosc uses when it moves the camera.
                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["ramka"], new Vector2(pozycja.X + C_Potyczka.PobierzPotyczke().kamera.pozycja.X, 
                    pozycja.Y + C_Potyczka.PobierzPotyczke().kamera.pozycja.Y) + new Vector2(dx, dy), new Color(fade, fade, fade, fade));
            }
        }


        private void StworzMinimape()
        {
            // A new target is created on every rebuild and then replaces minimapa2d, which is
            // released.
            RenderTarget2D cel = new RenderTarget2D(Game1.PobierzGame().graphics.GraphicsDevice, 
                C_Potyczka.PobierzPotyczke().mapa.wymiar.X, C_Potyczka.PobierzPotyczke().mapa.wymiar.Y);

            // The target must be set before Begin, so that everything the batch draws lands in cel
            // and not on the screen.
            Game1.PobierzGame().graphics.GraphicsDevice.SetRenderTarget(cel);

            // Any pixel that nothing draws over stays black.
            Game1.PobierzGame().graphics.GraphicsDevice.Clear(Color.Black);

            

            minimapa.Begin();
                NarysujTeren();
                NarysujJednostki(minimapa, 255);
            minimapa.End();

            // Restoring the default target after End makes the batch flush into cel first, so the
            // finished image is complete before it replaces minimapa2d.
            Game1.PobierzGame().GraphicsDevice.SetRenderTarget(null);

            minimapa2d.Dispose();
            minimapa2d = cel;
        }

        /// <summary>
        /// rysuje teren(ten bez uwzględnienia jednostek)
        /// </summary>
        private void NarysujTeren()
        {
            Color kolor;
            string bts;

            // The bounds come from the control's wymiar, which Czynnosc copies from the map
            // dimensions; the fog and field arrays are indexed with the same i, j.
            for (int i = 0; i < wymiar.X; i++)
            {
                for (int j = 0; j < wymiar.Y; j++)
                {
                    // Fog value 0 draws a fog tile instead of terrain. Value 1 dims the terrain
                    // with a grey of 192, and any other value shows it at full colour.
                    if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[i, j] == 0)
                    {
                        minimapa.Draw(C_Zasoby.PobierzZasoby().Grafiki["mgla\\0"], new Rectangle(i, j, 1, 1), Color.White);
                    }
                    else
                    {
                        if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[i, j] == 1)
                        {
                            kolor = new Color(192, 192, 192, 192);
                        }
                        else
                        {
                            kolor = Color.White;
                        }


                        // Each cell draws exactly one layer: the back layer when druga_warstwa is
                        // false, otherwise the front layer in the block below.
                        if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].druga_warstwa == false)
                        {
                            bts = C_Potyczka.PobierzPotyczke().mapa.pola[i, j].warstwa_tyl.ToString();
                            // The three checks left-pad the number to four digits: 7 becomes
                            // "0007", 42 becomes "0042" and 315 becomes "0315". Values of 1000 or
                            // more get no padding.
                            if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].warstwa_tyl < 10)
                            {
                                bts = "0" + bts;
                            }
                            if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].warstwa_tyl < 100)
                            {
                                bts = "0" + bts;
                            }
                            if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].warstwa_tyl < 1000)
                            {
                                bts = "0" + bts;
                            }

                            if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].odbicie_tyl == true)
                            {
                                // The whole 32×32 source tile is scaled down to one pixel, and it
                                // is mirrored horizontally when the odbicie flag is set.
                                minimapa.Draw(C_Zasoby.PobierzZasoby().bts[C_Potyczka.PobierzPotyczke().mapa.rodzaj_terenu + "\\1\\" + bts], new Rectangle(i, j, 1, 1), new Rectangle(0, 0, 32, 32), kolor, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                            }
                            else
                            {
                                minimapa.Draw(C_Zasoby.PobierzZasoby().bts[C_Potyczka.PobierzPotyczke().mapa.rodzaj_terenu + "\\1\\" + bts], new Rectangle(i, j, 1, 1), new Rectangle(0, 0, 32, 32), kolor, 0.0f, Vector2.Zero, SpriteEffects.None, 0);
                            }
                        }




                        if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].druga_warstwa == true)
                        {
                            bts = C_Potyczka.PobierzPotyczke().mapa.pola[i, j].warstwa_przod.ToString();
                            if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].warstwa_przod < 10)
                            {
                                bts = "0" + bts;
                            }
                            if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].warstwa_przod < 100)
                            {
                                bts = "0" + bts;
                            }
                            if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].warstwa_przod < 1000)
                            {
                                bts = "0" + bts;
                            }

                            if (C_Potyczka.PobierzPotyczke().mapa.pola[i, j].odbicie_przod == true)
                            {
                                minimapa.Draw(C_Zasoby.PobierzZasoby().bts[C_Potyczka.PobierzPotyczke().mapa.rodzaj_terenu + "\\1\\" + bts], new Rectangle(i, j, 1, 1), new Rectangle(0, 0, 32, 32), kolor, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                            }
                            else
                            {
                                minimapa.Draw(C_Zasoby.PobierzZasoby().bts[C_Potyczka.PobierzPotyczke().mapa.rodzaj_terenu + "\\1\\" + bts], new Rectangle(i, j, 1, 1), new Rectangle(0, 0, 32, 32), kolor, 0.0f, Vector2.Zero, SpriteEffects.None, 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// rysuje tylko mgłę wojny
        /// </summary>
        private void NarysujMgleWojny(SpriteBatch spriteBatch, int xxx, int yyy)
        {
            // Covers the map at offset (xxx, yyy): cells with value 0 get an opaque fog pixel,
            // cells with value 1 get a half-transparent grey one, and any other value is left
            // uncovered.
            for (int i = 0; i < C_Potyczka.PobierzPotyczke().mapa.wymiar.X; i++)
            {
                for (int j = 0; j < C_Potyczka.PobierzPotyczke().mapa.wymiar.Y; j++)
                {
                    if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[i, j] == 0)
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["mgla\\0"], new Rectangle(xxx + i, yyy + j, 1, 1), Color.White);
                    }
                    if (C_Potyczka.PobierzPotyczke().gracze[C_Potyczka.PobierzPotyczke().moj_indeks].mgla_wojny[i, j] == 1)
                    {
                        spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki["mgla\\0"], new Rectangle(xxx + i, yyy + j, 1, 1), new Color(128, 128, 128, 128));
                    }
                }
            }
        }


        /// <summary>
        /// rysuje jednostki na minimapie
        /// </summary>
        private void NarysujJednostki(SpriteBatch spriteBatch, int fade)
        {
            // Deposits are drawn before units, so a unit on the same cell covers the deposit
            // marker.
            NarysujObiekty(spriteBatch, fade);

            // Both collections stay locked for the whole enumeration, so other threads that lock
            // them cannot change them while the foreach runs.
            lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki)
            {
                lock (C_Potyczka.PobierzPotyczke().jednostki.listagraficzna)
                {
                    foreach (KeyValuePair<int, C_Unit> unit in C_Potyczka.PobierzPotyczke().jednostki.jednostki)
                    {
                        // Units whose kolor is -1 are skipped; the "kolor-1" sprite is used only
                        // for deposit markers in NarysujObiekty.
                        if (unit.Value.kolor != -1)
                        {
                            if (unit.Value.WZasieguWzroku(C_Potyczka.PobierzPotyczke().moj_indeks) == true)
                            {
                                // The marker sprite goes at the unit's cell coordinates, which are
                                // also pixel coordinates in the target, and is shown only if the
                                // local player (moj_indeks) can see the unit.
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["minimapa/kolor" + unit.Value.kolor.ToString()],
                                    new Vector2(unit.Value.PozycjaPoint().X, unit.Value.PozycjaPoint().Y), new Color(fade, fade, fade, fade));
                            }
                        }
                    }
                }
            }
        }

        private void NarysujObiekty(SpriteBatch spriteBatch, int fade)
        {
            lock (C_Potyczka.PobierzPotyczke().mapa.obiekty)
            {
                foreach (C_Obiekt obiekt in C_Potyczka.PobierzPotyczke().mapa.obiekty)
                {
                    if (obiekt.typ == E_TypObiektu.Zloze)
                    {
                        // Every object of type Zloze is cast to O_Petra7, and a marker is drawn
                        // only when its stan is 1 and the local player can see it.
                        if (((O_Petra7)obiekt).stan == 1)
                        {
                            if (obiekt.WZasieguWzroku(C_Potyczka.PobierzPotyczke().moj_indeks) == true)
                            {
                                spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["minimapa/kolor-1"],
                                    new Vector2(obiekt.PozycjaPoint().X, obiekt.PozycjaPoint().Y), new Color(fade, fade, fade, fade));
                            }
                        }
                    }
                }
            }
        }

        public override void Czynnosc()
        {
            if (interwal > 0)
            {
                interwal--;
            }

            // The counter is reset to 60 before the rebuild, so the next refresh comes 60 calls
            // later.
            if (interwal == 0)
            {
                interwal = 60;
                StworzMinimape();
            }

            // wymiar is refreshed on every call, so the hit test and NarysujTeren follow the
            // current map size.
            wymiar = new Vector2(C_Potyczka.PobierzPotyczke().mapa.wymiar.X, C_Potyczka.PobierzPotyczke().mapa.wymiar.Y);

            int dx = (200 - C_Potyczka.PobierzPotyczke().mapa.wymiar.X) / 2;
            int dy = (175 - C_Potyczka.PobierzPotyczke().mapa.wymiar.Y) / 2;

            if (enabled == true)
            {
                if (ukryta == false)
                {
                    // mysz znajduje się w obszarze minimapy

                    bool mysz = false;

                    // The hit test is half-open: the left and top edges of the image count as
                    // inside, while x = pozycja.X + dx + wymiar.X falls outside.
                    if (C_Mysz.PobierzMysz().Stan().X >= pozycja.X + dx) {
                        if (C_Mysz.PobierzMysz().Stan().X < pozycja.X + dx + wymiar.X){
                            if (C_Mysz.PobierzMysz().Stan().Y >= pozycja.Y + dy) {
                                if (C_Mysz.PobierzMysz().Stan().Y < pozycja.Y + dy + wymiar.Y) {
                                    mysz = true; 
                                } 
                            } 
                        } 
                    }

                    if (mysz == true)
                    {
                        // przesuwanie kamerą przy wciśniętym prawym przycisku

                        if (C_Mysz.PobierzMysz().Stan().RightButton == ButtonState.Pressed)
                        {
                            // The mouse position is converted to a map cell by removing the
                            // control position and the centring offset; with pozycja.X 10, dx 36
                            // and a mouse X of 50, the camera is set to column 4.
                            C_Potyczka.PobierzPotyczke().kamera.Ustaw(new Point(
                                (int)(C_Mysz.PobierzMysz().Stan().X - (pozycja.X + dx)), (int)(C_Mysz.PobierzMysz().Stan().Y - (pozycja.Y + dy))));
                        }
                    }




                    // A click reported by Klik(0) inside the image passes the cell under the
                    // cursor, found with the same conversion, to the order-giving logic.
                    if (mysz == true && C_Mysz.PobierzMysz().Klik(0))
                    {
                        C_Potyczka.PobierzPotyczke().interakcja.WydawanieRozkazowMinimapy(new Point(
                        (int)(C_Mysz.PobierzMysz().Stan().X - (pozycja.X + dx)), (int)(C_Mysz.PobierzMysz().Stan().Y - (pozycja.Y + dy))));
                    }
                }
            }
        }
    }
}
