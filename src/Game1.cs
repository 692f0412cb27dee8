using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DC2
{
    /// <summary>
    /// Podstawowa klasa gry.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Single instance set by the constructor; PobierzGame throws until it exists.
        /// </summary>
        protected static Game1 instance;

        public C_Ustawienia ustawienia;
        public C_Debuging debuging;
        public C_Menu menu;
        public GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        C_Zasoby zasoby;
        C_Core core;
        public bool wystartuj_potyczke;
        public E_StanGry stan_gry;

        /// <summary>
        /// Wyłuskuje referecję do gry.
        /// </summary>
        /// <returns>Referencja do gry</returns>
        public static Game1 PobierzGame()
        {
            if (instance == null)
            {
                throw new Exception("Niezainicjowano gry");
            }

            return instance;
        }

        /// <summary>
        /// Konstruktor Game1.
        /// </summary>
        public Game1()
        {
            // Set first so objects built below can already reach the game through PobierzGame.
            instance = this;
            stan_gry = E_StanGry.Menu;
            ustawienia = new C_Ustawienia();
            debuging = new C_Debuging();
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 768;
            // Fullscreen follows the settings object, so ustawienia must be created before this
            // line.
            graphics.IsFullScreen = ustawienia.pelen_ekran;
            zasoby = new C_Zasoby(Content);
            core = new C_Core(this);
            wystartuj_potyczke = false;
            Content.RootDirectory = "Content";

            
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The menu needs the SpriteBatch, so it can only be built here and not in the
            // constructor.
            menu = new C_Menu(spriteBatch);
            C_Core.PobierzCore().KonstruktorMenu(menu);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Zamyka grę.
        /// </summary>
        public void Zamknij()
        {
            Exit();
        }

        /// <summary>
        /// Aktualizuje wszystkie obiekty na scenie.
        /// To jest jedyne miejsce, w którym wykonywany jest kod.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            System.Diagnostics.Stopwatch stoper = new System.Diagnostics.Stopwatch();

            // Shows the timings stored during the previous update, since this update's steps have
            // not run yet.
            debuging.NaniesDane();

            //Wystartuj_potyczke
            if (wystartuj_potyczke)
            {
                // Starting is deferred to the top of the next update through this flag, so the
                // battle is reset and started before input and network are handled.
                C_Potyczka.PobierzPotyczke().Reset();
                C_Potyczka.PobierzPotyczke().Wystartuj();
                wystartuj_potyczke = false;
            }

            // Each step is timed separately; ElapsedMilliseconds rounds down, so steps under a
            // millisecond record "0" and are hidden.
            stoper.Restart();
            C_Konsola.PobierzKonsole().Obsluga();
            PobierzGame().debuging.Pomiar("C_Konsola.PobierzKonsole().Obsluga()", stoper.ElapsedMilliseconds.ToString());

            stoper.Restart();
            // Keyboard and mouse state are refreshed before network and menu handling so those
            // steps see this frame's input.
            C_Klawiatura.PobierzKlawiature().OdswierzStan();
            PobierzGame().debuging.Pomiar("C_Klawiatura.PobierzKlawiature().OdswierzStan()", stoper.ElapsedMilliseconds.ToString());

            stoper.Restart();
            C_Mysz.PobierzMysz().OdswierzStan();
            PobierzGame().debuging.Pomiar("C_Mysz.PobierzMysz().OdswierzStan()C_Mysz.PobierzMysz().OdswierzStan()", stoper.ElapsedMilliseconds.ToString());

            stoper.Restart();
            C_Siec.PobierzSiec().Obsluga();
            PobierzGame().debuging.Pomiar("C_Siec.PobierzSiec().Obsluga()", stoper.ElapsedMilliseconds.ToString());

            stoper.Restart();
            menu.Sterowanie();
            PobierzGame().debuging.Pomiar("this.menu.Sterowanie()", stoper.ElapsedMilliseconds.ToString());

            stoper.Restart();
            menu.Odswierz();
            PobierzGame().debuging.Pomiar("this.menu.Odswierz()", stoper.ElapsedMilliseconds.ToString());

            stoper.Restart();
            C_Muzyka.PobierzMuzyke().Obsluga();
            PobierzGame().debuging.Pomiar("C_Muzyka.PobierzMuzyke().Obsluga();", stoper.ElapsedMilliseconds.ToString());

            stoper.Restart();
            // The battle runs only in the Potyczka state, but its timing entry is recorded every
            // frame.
            if (stan_gry == E_StanGry.Potyczka)
            {
                C_Potyczka.PobierzPotyczke().Obsluga();
            }
            PobierzGame().debuging.Pomiar("C_Potyczka.PobierzPotyczke().Obsluga()", stoper.ElapsedMilliseconds.ToString());

            base.Update(gameTime);
        }

        /// <summary>
        /// Domyślny Draw.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            // Draw order sets layering: battle first, then menu, console, and the mouse cursor on
            // top.
            if (stan_gry == E_StanGry.Potyczka) { C_Potyczka.PobierzPotyczke().NarysujPotyczke(spriteBatch); };
            menu.Narysuj();
            C_Konsola.PobierzKonsole().Narysuj(spriteBatch);
            C_Mysz.PobierzMysz().Narysuj(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
