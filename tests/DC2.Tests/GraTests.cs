/*
 * Plays one networked game from the loading screen to the exit as a chain of xUnit facts that
 * share one game through the "Gra" collection fixture and build on each other's state. For
 * example, the guest connection made in A03 is used up to Y01, and the map and slots set in the
 * lobby facts decide the skirmish. Facts drive the game through C_Core menu actions, the client's
 * send calls and controls fetched from the fixture, then poll with f.Czekaj until a condition
 * holds. Mouse and keyboard input is faked by writing the input singletons' state fields through
 * Refleksja and then calling a control's handler directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DC2.Tests
{
    /// <summary>
    /// The jobs of the menu, the lobby and the skirmish, one after another in one game, as a
    /// player goes through them: the host runs in this process on 127.0.0.1:8888, the second
    /// player is a GraczTcp.
    /// </summary>
    [Collection("Gra")]
    [TestCaseOrderer("DC2.Tests.PoNazwie", "DC2.Tests")]
    public class GraTests
    {
        /// <summary>
        /// Static because xUnit builds a new instance of this class for each fact. The guest joined
        /// in A03 must survive into the later facts, which send its orders and check what it
        /// received; Y01 disposes it.
        /// </summary>
        static GraczTcp gosc;
        readonly GraFixture f;
        Game1 gra { get { return f.gra; } }
        C_Potyczka potyczka { get { return C_Potyczka.PobierzPotyczke(); } }

        public GraTests(GraFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Lines of the lobby's "chat" control as Refleksja.Wpisy returns them. Assertions either
        /// look for a substring or count exact lines.
        /// </summary>
        string[] Czat()
        {
            return Refleksja.Wpisy(f.Kontrolka("server", "chat"));
        }

        [Fact]
        public void A01_LoadingScreenLeadsToMainMenuAndMultiplayerOpensNet()
        {
            // Waits until the loading screen has handed over to the main menu. Czekaj takes the
            // condition, a limit and a name for the wait.
            f.Czekaj(() => gra.menu.aktualnyekran == "glowne", 2000, "glowne");
            Assert.True(C_Mysz.PobierzMysz().widoczny);
            // Action 1 opens the net screen and action 4 returns to the main menu. Ending on
            // action 1 leaves the net screen open for A01b.
            C_Core.PobierzCore().Obsluga_menu(1);
            Assert.Equal("net", gra.menu.aktualnyekran);
            C_Core.PobierzCore().Obsluga_menu(4);
            Assert.Equal("glowne", gra.menu.aktualnyekran);
            C_Core.PobierzCore().Obsluga_menu(1);
        }

        [Fact]
        public void A01b_JoiningWithMalformedAddressEndsLikeARefusedConnection()
        {
            ((C_TextBox)f.Kontrolka("net", "ip")).napis = "1277.0.0.1";
            ((C_TextBox)f.Kontrolka("net", "nick")).napis = "gracz";
            // Action 6 joins using the typed address. "1277.0.0.1" is not a valid IPv4 address,
            // and the failure is expected to end on the same "connection lost" screen that a
            // dropped link gives, after which a timer goes back to net.
            C_Core.PobierzCore().Obsluga_menu(6);
            f.Czekaj(() => gra.menu.aktualnyekran == "server_error", 300, "error screen");
            Assert.Equal("connection lost", ((C_Label)f.Kontrolka("server_error", "blad")).napis);
            f.Czekaj(() => gra.menu.aktualnyekran == "net", 600, "timer back to net");
        }

        [Fact]
        public void A02_ActAsServerNeedsNickThenHostJoinsItsOwnLobby()
        {
            // With an empty nick, action 5 does nothing: the screen stays on net and no server
            // starts.
            C_TextBox nick = (C_TextBox)f.Kontrolka("net", "nick");
            nick.napis = "";
            C_Core.PobierzCore().Obsluga_menu(5);
            Assert.Equal("net", gra.menu.aktualnyekran);
            Assert.False(C_Siec.PobierzSiec().czy_serwer);

            // With a nick, the host starts the server and joins it as a client in its own lobby,
            // taking slot 0 and client index 0.
            nick.napis = "host";
            C_Core.PobierzCore().Obsluga_menu(5);
            Assert.Equal("server", gra.menu.aktualnyekran);
            f.Czekaj(() => !f.Kontrolka("server", "slot0").ukryta && ((C_Label)f.Kontrolka("server", "nick0")).napis == "host", 600, "own slot");
            Assert.Equal(0, C_Siec.PobierzSiec().klient.moj_indeks);
        }

        [Fact]
        public void A03_SecondPlayerJoinsGetsItsSlotAndSynchronizes()
        {
            // A GraczTcp socket joins as the second player. The server must accept it with the
            // game's version string and give it index 1.
            gosc = new GraczTcp("gosc");
            f.Czekaj(() => gosc.Sterowanie("ACCEPT#" + gra.ustawienia.wersja) && gosc.indeks == 1, 600, "accept");
            f.Czekaj(() => !f.Kontrolka("server", "slot1").ukryta && ((C_Label)f.Kontrolka("server", "nick1")).napis == "gosc", 600, "guest slot");
            Assert.Contains(Czat(), l => l.Contains("gosc join game"));
            // The percent label stays visible until the player reports it has synchronized.
            Assert.False(f.Kontrolka("server", "procent1").ukryta);

            // The guest reports 100 and then SYNCHEND. The label hides and keeps the last value,
            // "100%".
            gosc.Rozkaz("MENU#SYNCH#100#");
            gosc.Rozkaz("MENU#SYNCHEND#");
            f.Czekaj(() => f.Kontrolka("server", "procent1").ukryta, 600, "synch end");
            Assert.Equal("100%", ((C_Label)f.Kontrolka("server", "procent1")).napis);
        }

        /// <summary>
        /// Connects a new player and waits until the server hands it the expected slot and shows
        /// that slot. Callers pass the slot the server should give out next: 2 to 7 in A04, and 2
        /// again after a kick or leave.
        /// </summary>
        GraczTcp Dolacz(string nick, int slot)
        {
            GraczTcp g = new GraczTcp(nick);
            f.Czekaj(() => g.indeks == slot && !f.Kontrolka("server", "slot" + slot).ukryta, 600, nick + " joins");
            return g;
        }

        /// <summary>
        /// The slot is read before leaving. The socket is disposed only after the server has freed
        /// the slot, so the leave order is handled over a link that is still open.
        /// </summary>
        void Wyjdz(GraczTcp g)
        {
            int slot = g.indeks;
            g.Rozkaz("CORE#LEAVE#");
            f.Czekaj(() => f.Kontrolka("server", "slot" + slot).ukryta, 600, "slot freed");
            g.Dispose();
        }

        [Fact]
        public void A04_GateRefusesANinthPlayerAndAnyoneWhileLocked()
        {
            // Action 8 toggles the gate lock. While it is locked the start button is enabled and a
            // new connection gets LOCK instead of a slot.
            C_Core.PobierzCore().Obsluga_menu(8);
            Assert.True(C_Siec.PobierzSiec().serwer.brama.blokada);
            Assert.True(f.Kontrolka("server", "start").enabled);
            using (GraczTcp zablokowany = new GraczTcp("x", false))
                f.Czekaj(() => zablokowany.Sterowanie("LOCK#"), 600, "LOCK");
            // Toggling again unlocks the gate and disables start. A08 locks it once more just
            // before starting.
            C_Core.PobierzCore().Obsluga_menu(8);
            Assert.False(C_Siec.PobierzSiec().serwer.brama.blokada);
            Assert.False(f.Kontrolka("server", "start").enabled);

            List<GraczTcp> pozostali = new List<GraczTcp>();
            // Slots 2 to 7 fill up, which makes eight players counting the host and guest, so the
            // ninth connection gets FULL.
            for (int i = 2; i < 8; i++) pozostali.Add(Dolacz("p" + i, i));
            using (GraczTcp dziewiaty = new GraczTcp("p8", false))
                f.Czekaj(() => dziewiaty.Sterowanie("FULL#"), 600, "FULL");
            // Every extra player leaves again. Messages relayed to other players start with the
            // sender's index, so the guest sees the last leave as "7#CORE#LEAVE#".
            foreach (GraczTcp g in pozostali) Wyjdz(g);
            Assert.Contains(Czat(), l => l.Contains("p7 left game"));
            f.Czekaj(() => gosc.Odebral("7#CORE#LEAVE#"), 600, "leave reaches the others");
        }

        [Fact]
        public void A05_LobbyChatReachesEveryPlayerWithTheSendersNick()
        {
            ((C_TextBox)f.Kontrolka("server", "textbox")).napis = "";
            // The '#' typed by the host is missing from both the chat line and the guest's copy,
            // since '#' separates the fields of a message. The host's lines reach the guest with
            // sender index 0.
            C_Core.PobierzCore().Obsluga_TextBoxa("czesc #wszystkim");
            f.Czekaj(() => Czat().Contains("host: czesc wszystkim"), 600, "host chat");
            f.Czekaj(() => gosc.Odebral("0#MENU#CHAT#czesc wszystkim#"), 600, "chat reaches the guest");
            // The guest's chat comes back into the host's lobby chat under its nick.
            gosc.Rozkaz("MENU#CHAT#witam#");
            f.Czekaj(() => Czat().Contains("gosc: witam"), 600, "guest chat");
        }

        [Fact]
        public void A06_SlotSettingsChangeOnEveryCopyAndKickRemovesAPlayer()
        {
            C_Kolory kolor = (C_Kolory)f.Kontrolka("server", "kolory0");
            int przed = kolor.kolor;
            // WyslijKolor packs the slot and a value as slot * 10 + value; 0 * 10 + 1 reaches the
            // guest as KOLOR#0#1#. Sending value 0 afterwards has to bring slot 0's colour back to
            // what it was.
            C_Siec.PobierzSiec().klient.WyslijKolor(0 * 10 + 1);
            f.Czekaj(() => kolor.kolor != przed, 600, "colour");
            f.Czekaj(() => gosc.Odebral("0#MENU#KOLOR#0#1#"), 600, "colour reaches the guest");
            C_Siec.PobierzSiec().klient.WyslijKolor(0 * 10 + 0);
            f.Czekaj(() => kolor.kolor == przed, 600, "colour back");

            C_Flagi flaga = (C_Flagi)f.Kontrolka("server", "flagi1");
            int flaga_przed = flaga.flaga;
            // The guest sends a flag order for its own slot 1, and the host's flagi1 control
            // changes.
            gosc.Rozkaz("MENU#FLAGA#1#1#");
            f.Czekaj(() => flaga.flaga != flaga_przed, 600, "team flag");

            C_Location lokacja = (C_Location)f.Kontrolka("server", "startowisko0");
            // Start locations use the same packing: value 1 moves slot 0 from location 1 to 2, and
            // value 0 moves it back to 1.
            C_Siec.PobierzSiec().klient.WyslijStartowisko(0 * 10 + 1);
            f.Czekaj(() => lokacja.lokacja == 2, 600, "location");
            C_Siec.PobierzSiec().klient.WyslijStartowisko(0 * 10 + 0);
            f.Czekaj(() => lokacja.lokacja == 1, 600, "location back");

            // The guest marks itself ready, and check1 shows it on the host.
            gosc.Rozkaz("MENU#READY#1#");
            f.Czekaj(() => ((C_CheckBox)f.Kontrolka("server", "check1")).zaznaczenie, 600, "ready");

            // A third player takes slot 2 so that there is someone to kick.
            GraczTcp trzeci = Dolacz("trzeci", 2);
            // A held Enter acts on neither box again; a disabled kick box ignores a fresh press.
            Mysz(0, 0, false, false);
            Klawisz(Keys.Enter, true);
            Assert.Equal(0, f.Kontrolka("server", "kick2").Obsluga());
            Assert.Equal(0, f.Kontrolka("server", "check0").Obsluga());
            // The host kicks slot 2 with the kick box still disabled for input. The later Enter
            // press shows the box ignores even a fresh press.
            C_Siec.PobierzSiec().klient.WyslijKick(2);
            f.Czekaj(() => f.Kontrolka("server", "slot2").ukryta, 600, "kicked");
            Klawisz(Keys.Enter);
            Assert.Equal(0, f.Kontrolka("server", "kick2").Obsluga());
            // Clears the faked keyboard so Enter is not seen as down by the facts that follow.
            Klawisz(Keys.None);
            Assert.Contains(Czat(), l => l.Contains("trzeci was kicked out by host"));
            // Both the guest and the kicked player must receive the kick before the kicked
            // player's socket is closed.
            f.Czekaj(() => gosc.Odebral("0#MENU#KICK#2#") && trzeci.Odebral("0#MENU#KICK#2#"), 600, "kick reaches the others");
            trzeci.Dispose();
        }

        [Fact]
        public void A07_HostsMapChoiceSelectsItOnEveryCopyAndReloadsThePreview()
        {
            C_Mapy mapy = (C_Mapy)f.Kontrolka("server", "mapy");
            C_PodgladMapy podglad = (C_PodgladMapy)f.Kontrolka("server", "podgladmapy");
            // Map 0 ("duel") previews two starts and map 1 ("quad") four. The choice reaches the
            // guest as MAPASELECT with the map index, and the fact ends back on duel for the
            // skirmish.
            f.Czekaj(() => podglad.ZwrocLiczbeGraczy() == 2, 600, "duel preview");
            C_Siec.PobierzSiec().klient.WyslijZaznaczMape(1);
            f.Czekaj(() => mapy.Aktualna_mapa() == "quad" && podglad.ZwrocLiczbeGraczy() == 4, 600, "quad");
            f.Czekaj(() => gosc.Odebral("0#MENU#MAPASELECT#1#"), 600, "map reaches the guest");
            C_Siec.PobierzSiec().klient.WyslijZaznaczMape(0);
            f.Czekaj(() => mapy.Aktualna_mapa() == "duel" && podglad.ZwrocLiczbeGraczy() == 2, 600, "duel");
        }

        /// <summary>
        /// A refusal shows as a chat line from the host. Counting exact lines before and after the
        /// start request tells a new refusal from an identical older one, which Contains could not.
        /// The guest must never get START.
        /// </summary>
        void OdmowaStartu(string komunikat)
        {
            int ile = Czat().Count(l => l == "host: " + komunikat);
            C_Core.PobierzCore().Startowanie();
            f.Czekaj(() => Czat().Count(l => l == "host: " + komunikat) > ile, 600, komunikat);
            Assert.False(gosc.Odebral("0#CORE#START#"));
        }

        [Fact]
        public void A08_StartIsRefusedUntilEveryRuleIsMet()
        {
            // A freshly joined player has not synchronized. The host is not ready either, so
            // synchronization is checked before readiness; the player leaves before the next rule
            // is tried.
            GraczTcp czwarty = Dolacz("czwarty", 2);
            OdmowaStartu("no all players are synchronized");
            Wyjdz(czwarty);

            OdmowaStartu("no all players are ready");
            // The host's own ready flag goes out through the network like any player's.
            C_Siec.PobierzSiec().klient.WyslijReady(0);
            f.Czekaj(() => ((C_CheckBox)f.Kontrolka("server", "check0")).zaznaczenie, 600, "host ready");

            C_Kolory kolor1 = (C_Kolory)f.Kontrolka("server", "kolory1");
            int kolor_gosc = kolor1.kolor;
            // Colour, location and team are written straight onto the controls, without the
            // network, to break one rule at a time. Each is restored before the next rule is
            // tried.
            kolor1.kolor = ((C_Kolory)f.Kontrolka("server", "kolory0")).kolor;
            OdmowaStartu("players have to have different colours");
            kolor1.kolor = kolor_gosc;

            C_Location lokacja1 = (C_Location)f.Kontrolka("server", "startowisko1");
            // Location 1 is the host's own, so it clashes. Location 3 does not fit the two-start
            // duel map. Location 2 is valid and stays.
            lokacja1.Ustaw(1);
            OdmowaStartu("players have to have different localizations");
            lokacja1.Ustaw(3);
            OdmowaStartu("no all players have localization corrected with selected map");
            lokacja1.Ustaw(2);

            C_Flagi flaga1 = (C_Flagi)f.Kontrolka("server", "flagi1");
            int flaga_gosc = flaga1.flaga;
            flaga1.flaga = ((C_Flagi)f.Kontrolka("server", "flagi0")).flaga;
            OdmowaStartu("need at least 2 teams");
            flaga1.flaga = flaga_gosc;

            // Action 8 locks the gate again, which A04 showed enables start. With every rule met,
            // START reaches the guest and the host says OK.
            C_Core.PobierzCore().Obsluga_menu(8);
            C_Core.PobierzCore().Startowanie();
            f.Czekaj(() => gosc.Odebral("0#CORE#START#"), 600, "START");
            f.Czekaj(() => Czat().Contains("host: OK"), 600, "host OK");
        }

        /// <summary>
        /// Copies the skirmish units, all of them for the default -2 or those of one colour, into a
        /// list while holding the collection's lock. The caller can then enumerate the list while
        /// the game keeps running.
        /// </summary>
        List<C_Unit> Jednostki(int kolor = -2)
        {
            lock (potyczka.jednostki.jednostki)
                return potyczka.jednostki.jednostki.Values.Where(j => kolor == -2 || j.kolor == kolor).ToList();
        }

        /// <summary>
        /// Unit ids are the dictionary keys, and the orders sent over the network use them. First
        /// throws if the unit has already been removed.
        /// </summary>
        int Indeks(C_Unit jednostka)
        {
            lock (potyczka.jednostki.jednostki)
                return potyczka.jednostki.jednostki.First(p => p.Value == jednostka).Key;
        }

        /// <summary>
        /// Colour of the local player, used to tell own units from the guest's.
        /// </summary>
        int MojKolor { get { return potyczka.gracze[potyczka.moj_indeks].kolor; } }

        [Fact]
        public void B01_SkirmishStartLandsEachPlayersBaseAtItsStart()
        {
            // Starting creates one base post for each of the two playing players and four drop
            // ships, and only the first two slots play.
            f.Czekaj(() => gra.stan_gry == E_StanGry.Potyczka && Jednostki().Count > 0, 600, "skirmish");
            Assert.Equal("potyczka", gra.menu.aktualnyekran);
            Assert.True(potyczka.graja[0] && potyczka.graja[1]);
            Assert.False(potyczka.graja[2]);
            Assert.Equal(2, Jednostki().Count(j => j is J_SlupBazy));
            Assert.Equal(4, Jednostki().Count(j => j is J_DropShip));
            // Player 0's start on duel is (12, 12). The camera's top-left plus (16, 12) must lie
            // within 16 and 12 tiles of it, so the start is in view.
            Point start = potyczka.mapa.startowiska[potyczka.gracze[0].startowisko];
            Assert.Equal(new Point(12, 12), start);
            Assert.True(Math.Abs(potyczka.kamera.pozycja.X + 16 - start.X) <= 16 && Math.Abs(potyczka.kamera.pozycja.Y + 12 - start.Y) <= 12);

            // Once the drop ships have gone, each player must have one exploiter, two troopers,
            // one commander and one exo center within 6 tiles sideways and 8 tiles vertically of
            // its start.
            f.Czekaj(() => Jednostki().Count(j => j is J_DropShip) == 0, 5000, "drop ships gone");
            for (int i = 0; i < 2; i++)
            {
                int kolor = potyczka.gracze[i].kolor;
                Point s = potyczka.mapa.startowiska[potyczka.gracze[i].startowisko];
                List<C_Unit> swoje = Jednostki(kolor);
                Assert.Single(swoje, j => j is J_Exploiter);
                Assert.Equal(2, swoje.Count(j => j is J_Trooper));
                Assert.Single(swoje, j => j is J_Commander);
                Assert.Single(swoje, j => j is J_ExoCenter);
                Assert.All(swoje, j => Assert.True(Math.Abs(j.PozycjaP.X - s.X) <= 6 && Math.Abs(j.PozycjaP.Y - s.Y) <= 8, j.GetType().Name + " " + j.PozycjaP));
            }
        }

        /// <summary>
        /// Sets the mouse as C_Mysz saw it over the last two frames: at (x, y), the left button
        /// down before (poprzednio) and now (teraz). The caller then runs the handler directly,
        /// since a frame would read the real mouse again.
        /// </summary>
        static void Mysz(int x, int y, bool poprzednio, bool teraz, bool prawy_poprzednio = false, bool prawy_teraz = false)
        {
            // Maps each flag to a button state. The middle button and the two extra buttons always
            // stay released.
            Func<bool, ButtonState> b = w => w ? ButtonState.Pressed : ButtonState.Released;
            C_Mysz mysz = C_Mysz.PobierzMysz();
            MouseState stary = new MouseState(x, y, 0, b(poprzednio), ButtonState.Released, b(prawy_poprzednio), ButtonState.Released, ButtonState.Released);
            Refleksja.Ustaw(mysz, "stary_stan", stary);
            // pres_stan gets the same position, so the point where the button went down and the
            // point where it came up coincide.
            Refleksja.Ustaw(mysz, "pres_stan", stary);
            Refleksja.Ustaw(mysz, "stan", new MouseState(x, y, 0, b(teraz), ButtonState.Released, b(prawy_teraz), ButtonState.Released, ButtonState.Released));
        }

        /// <summary>
        /// Converts a tile to the screen pixel at its centre: (tile - camera) * 32 + 16. For
        /// example, tile (18, 14) with the camera at (16, 14) gives (80, 16). The left button goes
        /// from down to up, and the interaction handler runs once.
        /// </summary>
        static void KlikNaPolu(Point pole)
        {
            C_Potyczka p = C_Potyczka.PobierzPotyczke();
            int x = (pole.X - p.kamera.pozycja.X) * 32 + 16, y = (pole.Y - p.kamera.pozycja.Y) * 32 + 16;
            Mysz(x, y, true, false);
            p.interakcja.Obsluga();
        }

        [Fact]
        public void B02_ExploiterSentToAnEruptingDepositMinesItUntilStopped()
        {
            C_Gracz ja = potyczka.gracze[potyczka.moj_indeks];
            J_Exploiter exploiter = (J_Exploiter)Jednostki(MojKolor).Single(j => j is J_Exploiter);
            // The deposit at (18, 14) is waited on until its stan is 1 before the exploiter is
            // sent.
            O_Petra7 zloze = (O_Petra7)potyczka.mapa.ZlozeZPozycji(new Point(18, 14));
            f.Czekaj(() => zloze.stan == 1, 600, "eruption");

            // A walk order onto the deposit starts mining. ile_zarabia takes the deposit's
            // nasycenie, and the exploiter ends within one tile of it.
            potyczka.obslugarozkazow.WyslijIdz(Indeks(exploiter), zloze.PozycjaP);
            f.Czekaj(() => exploiter.ile_zarabia > 0, 3000, "mining starts");
            Assert.True(Math.Abs(exploiter.PozycjaP.X - 18) <= 1 && Math.Abs(exploiter.PozycjaP.Y - 14) <= 1);
            Assert.Equal(zloze.nasycenie, exploiter.ile_zarabia);
            // The player's przyrost follows the exploiter's rate.
            f.Czekaj(() => ja.przyrost == exploiter.ile_zarabia, 100, "income shown");

            // After the deposit has lost at least two loads of nasycenie, perta7 must have grown
            // by at least what the deposit lost.
            int petra_przed = ja.perta7, zloze_przed = zloze.wielkosc;
            f.Czekaj(() => zloze_przed - zloze.wielkosc >= 2 * zloze.nasycenie, 1000, "two loads");
            Assert.True(ja.perta7 - petra_przed >= zloze_przed - zloze.wielkosc);

            // After the stop order, the deposit stays the same size for 200 frames and income
            // drops to 0.
            potyczka.obslugarozkazow.WyslijZatrzymajWydobycie(Indeks(exploiter));
            f.Czekaj(() => exploiter.ile_zarabia == 0, 300, "mining stops");
            int zostalo = zloze.wielkosc;
            f.Klatki(200);
            Assert.Equal(zostalo, zloze.wielkosc);
            Assert.Equal(0, ja.przyrost);
        }

        [Fact]
        public void B03_ClickSelectsAUnitAndAClickOnAFreeTileWalksItRoundTheWall()
        {
            J_Trooper trooper = (J_Trooper)Jednostki(MojKolor).First(j => j is J_Trooper);
            // A click on the trooper's tile selects it alone, shows the szturm button and writes
            // "Trooper" into the opis label.
            KlikNaPolu(trooper.PozycjaP);
            Assert.Equal(new List<int> { Indeks(trooper) }, potyczka.interakcja.zaznaczone);
            Assert.True(trooper.zaznaczona);
            Assert.False(f.Kontrolka("potyczka", "szturm").ukryta);
            Assert.Equal("Trooper", ((C_Label)f.Kontrolka("potyczka", "opis")).napis);

            // The wall runs along y 30 from x 24 to 39, and along x 32 from y 22 to 29.
            potyczka.kamera.pozycja = new Point(16, 14);
            // With the camera at (16, 14), the target (33, 24) is column 17 and row 10 of the
            // view, so it can be clicked.
            Point cel = new Point(33, 24);
            KlikNaPolu(cel);
            // Every tile the trooper stands on is checked at each poll, so a path that crosses a
            // blocked wall tile is caught.
            bool przez_mur = false;
            f.Czekaj(() =>
            {
                przez_mur |= potyczka.mapa.pola[trooper.PozycjaP.X, trooper.PozycjaP.Y].blokada;
                return trooper.PozycjaP == cel;
            }, 8000, "trooper at target");
            Assert.False(przez_mur);

            // The trooper is stopped while still south of y 22 on its way to (33, 10). It must
            // then keep the same tile over 200 frames and never reach the target.
            potyczka.obslugarozkazow.WyslijIdz(Indeks(trooper), new Point(33, 10));
            f.Czekaj(() => trooper.PozycjaP.Y < 22, 3000, "walking");
            potyczka.obslugarozkazow.WyslijZatrzymajSie(Indeks(trooper));
            f.Klatki(200);
            Point stoi = trooper.PozycjaP;
            f.Klatki(200);
            Assert.Equal(stoi, trooper.PozycjaP);
            Assert.NotEqual(new Point(33, 10), stoi);
        }

        [Fact]
        public void B04_BuyingOnTheBuildTabSpendsPetra7AndTheExoCenterBuildsAnExploiter()
        {
            C_Gracz ja = potyczka.gracze[potyczka.moj_indeks];
            // With 5000 petra7, a left click queues one exploiter for 1500 and a right click takes
            // it back with a refund. A last left click queues it again.
            ja.perta7 = 5000;
            ((C_Zakladki)f.Kontrolka("potyczka", "zakladki")).PokazZakladke(1);
            C_ButtonIconPanel kup = (C_ButtonIconPanel)f.Kontrolka("potyczka", "b_exploiter");
            kup.UstawFokus(true);
            Mysz((int)kup.pozycja.X + 5, (int)kup.pozycja.Y + 5, true, false);
            kup.Czynnosc();
            Assert.Equal(1, kup.ilosc);
            Assert.Equal(3500, ja.perta7);
            // The last argument presses the right button in the previous frame, and it is released
            // now.
            Mysz((int)kup.pozycja.X + 5, (int)kup.pozycja.Y + 5, false, false, true);
            kup.Czynnosc();
            Assert.Equal(0, kup.ilosc);
            Assert.Equal(5000, ja.perta7);
            Mysz((int)kup.pozycja.X + 5, (int)kup.pozycja.Y + 5, true, false);
            kup.Czynnosc();
            kup.UstawFokus(false);

            List<C_Unit> byly = Jednostki(MojKolor).Where(j => j is J_Exploiter).ToList();
            J_ExoCenter exo = (J_ExoCenter)Jednostki(MojKolor).Single(j => j is J_ExoCenter);
            // ZbudujJednostki hands the queue to the exo center and empties it. The new exploiter
            // leaves the building two tiles left and one up from the exo center, placed at its
            // tile's pixel centre, tile * 32 + 16.
            potyczka.interakcja.ZbudujJednostki();
            Assert.Equal(0, kup.ilosc);
            f.Czekaj(() => Jednostki(MojKolor).Count(j => j is J_Exploiter) == byly.Count + 1, 2000, "new exploiter");
            J_Exploiter nowy = (J_Exploiter)Jednostki(MojKolor).Single(j => j is J_Exploiter && !byly.Contains(j));
            f.Czekaj(() => !Refleksja.Pole<bool>(nowy, "wychodzi"), 600, "walks out");
            Assert.Equal(new Point(exo.PozycjaP.X - 2, exo.PozycjaP.Y - 1), nowy.PozycjaP);
            Assert.Equal(new Vector2(nowy.PozycjaP.X * 32 + 16, nowy.PozycjaP.Y * 32 + 16), nowy.pozycja);
        }

        /// <summary>
        /// old_stan holds the key only when trzymany is true, so false makes a fresh press and true
        /// makes a held key. Keys.None is passed to leave no real key pressed.
        /// </summary>
        static void Klawisz(Keys klawisz, bool trzymany = false)
        {
            Refleksja.Ustaw(C_Klawiatura.PobierzKlawiature(), "old_stan", trzymany ? new KeyboardState(klawisz) : new KeyboardState());
            Refleksja.Ustaw(C_Klawiatura.PobierzKlawiature(), "stan", new KeyboardState(klawisz));
        }

        /// <summary>
        /// Clears the keyboard first so a key left down by an earlier fact does not act. It then
        /// clicks two pixels inside the button's top-left corner and runs its Obsluga.
        /// </summary>
        static void Kliknij(C_But przycisk)
        {
            Klawisz(Keys.None);
            Mysz((int)przycisk.pozycja.X + 2, (int)przycisk.pozycja.Y + 2, true, false);
            przycisk.Obsluga();
        }

        [Fact]
        public void B03b_DragRectangleSelectsOwnUnitsInsideIt()
        {
            // Own units whose pixel position lies inside the drag from (2, 2) to (22 * 32 + 31, 22
            // * 32 + 31) = (735, 735), with the camera at (0, 0).
            List<C_Unit> swoje = Jednostki(MojKolor).Where(j => j.pozycja.X >= 2 && j.pozycja.Y >= 2 && j.pozycja.X <= 22 * 32 + 31 && j.pozycja.Y <= 22 * 32 + 31).ToList();
            List<C_Unit> poza = Jednostki(MojKolor).Except(swoje).ToList();
            potyczka.kamera.pozycja = new Point(0, 0);
            // pres_stan is the point where the drag began. The left button was down in the last
            // frame and is up now, so the release over (735, 735) ends the drag.
            MouseState poczatek = new MouseState(2, 2, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            C_Mysz mysz = C_Mysz.PobierzMysz();
            Refleksja.Ustaw(mysz, "pres_stan", poczatek);
            Refleksja.Ustaw(mysz, "stary_stan", new MouseState(22 * 32 + 31, 22 * 32 + 31, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            Refleksja.Ustaw(mysz, "stan", new MouseState(22 * 32 + 31, 22 * 32 + 31, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            potyczka.interakcja.Obsluga();
            // Exactly one own trooper lies outside the rectangle, which shows the rectangle limits
            // the selection. The selection must equal the ids of the units inside.
            Assert.True(swoje.Count(j => j is P_Jednostka) >= 2 && poza.Count(j => j is J_Trooper) == 1);
            Assert.Equal(swoje.Select(Indeks).OrderBy(i => i), potyczka.interakcja.zaznaczone.OrderBy(i => i));
        }

        [Fact]
        public void B04b_CommandersDropShipButtonAndAMapClickBringReinforcements()
        {
            J_Commander dowodca = (J_Commander)Jednostki(MojKolor).Single(j => j is J_Commander);
            // Fills the commander's skill charge to its maximum so the reinforcement button works
            // at once.
            Refleksja.Ustaw(dowodca, "ladowanie_umiejetnosci", Refleksja.Pole<int>(dowodca, "ladowanie_umiejetnosci_max"));
            potyczka.kamera.Ustaw(dowodca.PozycjaP);
            KlikNaPolu(dowodca.PozycjaP);
            C_But posilki = (C_But)f.Kontrolka("potyczka", "posilki");
            Assert.False(posilki.ukryta);
            Kliknij(posilki);
            // The button leaves PrzyslijPosilki in schowek, and the next map click spends it,
            // leaving Pusty.
            Assert.Equal(E_Schowek.PrzyslijPosilki, potyczka.interakcja.schowek);
            Point cel = new Point(dowodca.PozycjaP.X + 3, dowodca.PozycjaP.Y + 3);
            KlikNaPolu(cel);
            Assert.Equal(E_Schowek.Pusty, potyczka.interakcja.schowek);
            int reapery = Jednostki(MojKolor).Count(j => j is J_Reaper);
            f.Czekaj(() => Jednostki(MojKolor).Any(j => j is J_DropShip), 2000, "drop ship");
            f.Czekaj(() => Jednostki(MojKolor).Count(j => j is J_Reaper) == reapery + 1 && !Jednostki(MojKolor).Any(j => j is J_DropShip), 5000, "reinforcements");
            // The charge, divided by 1000, is back to 0 after the call for reinforcements.
            Assert.Equal(0, Refleksja.Pole<int>(dowodca, "ladowanie_umiejetnosci") / 1000);

            // With its tile and every tile within nine taken, a drop ship waits over its tile
            // and unloads once they are free.
            Point miejsce = new Point(12, 50);
            List<C_Pole> zajete = new List<C_Pole>();
            // Blocks the 19 by 19 tiles around (12, 50). Only tiles that were free are recorded,
            // so unblocking them later restores the map as it was.
            for (int x = miejsce.X - 9; x <= miejsce.X + 9; x++)
                for (int y = miejsce.Y - 9; y <= miejsce.Y + 9; y++)
                    if (!potyczka.mapa.pola[x, y].blokada) { potyczka.mapa.pola[x, y].blokada = true; zajete.Add(potyczka.mapa.pola[x, y]); }
            int troopery = Jednostki(MojKolor).Count(j => j is J_Trooper);
            J_DropShip statek = new J_DropShip(miejsce, MojKolor, new List<C_Unit> { new J_Trooper(Point.Zero, MojKolor) });
            // The ship's pixel position is kept to show it does not drift while it waits on the
            // ground with wysokosc 0.
            Vector2 nad_polem = statek.pozycja;
            potyczka.jednostki.DodajJednostke(statek);
            f.Czekaj(() => Refleksja.Pole<float>(statek, "wysokosc") == 0, 3000, "drop ship down");
            f.Klatki(200);
            Assert.Equal(nad_polem, statek.pozycja);
            Assert.Single(statek.ladownia);
            // Freeing the tiles lets the ship unload its one trooper and leave the unit list.
            foreach (C_Pole pole in zajete) pole.blokada = false;
            f.Czekaj(() => Jednostki(MojKolor).Count(j => j is J_Trooper) == troopery + 1 && !Jednostki().Contains(statek), 5000, "unloaded and gone");
        }

        [Fact]
        public void B05_FightersFireAtAVisibleEnemyUntilItDiesAndIsRemoved()
        {
            C_Unit wrog = Jednostki(potyczka.gracze[1].kolor).First(j => j is J_Trooper);
            // The guest walks one of its troopers to (20, 18) until the host's fog marks its tile
            // 2, E_MgłaWojny.WZasięguWzroku.
            gosc.Rozkaz("GAME#IDZ#" + Indeks(wrog) + "#20#18#");
            int[,] mgla = potyczka.gracze[potyczka.moj_indeks].mgla_wojny;
            f.Czekaj(() => mgla[wrog.PozycjaP.X, wrog.PozycjaP.Y] == 2, 8000, "enemy in sight");

            J_Trooper moj = (J_Trooper)Jednostki(MojKolor).First(j => j is J_Trooper);
            potyczka.kamera.Ustaw(wrog.PozycjaP);
            // Selecting the own trooper and then clicking the enemy sends an attack order, which
            // the guest receives with both unit ids.
            KlikNaPolu(moj.PozycjaP);
            KlikNaPolu(wrog.PozycjaP);
            f.Czekaj(() => gosc.Odebral("0#GAME#ATAK#" + Indeks(moj) + "#" + Indeks(wrog) + "#"), 300, "attack order");
            int hp = wrog.hp;
            bool pocisk = false;
            // A projectile must appear at some poll before the enemy's hp first drops.
            f.Czekaj(() => { pocisk |= potyczka.pociski.pociski.Count > 0; return wrog.hp < hp; }, 5000, "hit");
            Assert.True(pocisk);
            f.Czekaj(() => !Jednostki().Contains(wrog), 20000, "enemy removed");
        }

        [Fact]
        public void B06_TurnsAdvanceTheClockAndTheNightFilterAndSunFollowTheHour()
        {
            // The test treats godzina * 600 + minuta as a point in time, and 120 frames must move
            // it forward.
            int minuta = Refleksja.Pole<int>(potyczka, "minuta"), godzina = potyczka.godzina;
            f.Klatki(120);
            Assert.True(potyczka.godzina * 600 + Refleksja.Pole<int>(potyczka, "minuta") > godzina * 600 + minuta);

            // Calls a private, parameterless C_Potyczka method by name and casts its result to
            // int.
            Func<string, int> wywolaj = n => (int)typeof(C_Potyczka).GetMethod(n, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(potyczka, null);
            // From minute 599 of hour 35 the clock must roll over to hour 0 of the next day, so
            // the test treats hours 0 to 35 as one day.
            Refleksja.Ustaw(potyczka, "minuta", 599);
            potyczka.godzina = 35;
            int dzien = potyczka.dzien;
            f.Czekaj(() => potyczka.godzina == 0, 600, "next day");
            Assert.Equal(dzien + 1, potyczka.dzien);
            // Expected night filter strengths: 65 at hour 0, 0 at hour 9 and 130 at hour 25.
            // Expected sun angles: 0 at hour 25 and -46 at hour 20.
            Assert.Equal(65, wywolaj("NasycenieFiltraNocy"));
            potyczka.godzina = 9;
            Assert.Equal(0, wywolaj("NasycenieFiltraNocy"));
            potyczka.godzina = 25;
            Assert.Equal(130, wywolaj("NasycenieFiltraNocy"));
            Assert.Equal(0, wywolaj("KatSlonca"));
            potyczka.godzina = 20;
            Assert.Equal(-46, wywolaj("KatSlonca"));
            // Leaves the clock at hour 3 for the facts that follow.
            potyczka.godzina = 3;
        }

        [Fact]
        public void B07_FogShowsTilesInSightKeepsSeenTilesGreyAndOthersBlack()
        {
            C_Gracz ja = potyczka.gracze[potyczka.moj_indeks];
            J_Commander dowodca = (J_Commander)Jednostki(MojKolor).First(j => j is J_Commander);
            // The commander's own tile is in sight (2), and the far corner (63, 0) has never been
            // seen (0).
            Assert.Equal(2, ja.mgla_wojny[dowodca.PozycjaP.X, dowodca.PozycjaP.Y]);
            Assert.Equal(0, ja.mgla_wojny[63, 0]);
            // The trooper that walked to (33, 24) has gone back north: the tiles it saw there and
            // sees no more are grey.
            Assert.Contains(Enumerable.Range(28, 12).SelectMany(x => Enumerable.Range(24, 8).Select(y => ja.mgla_wojny[x, y])), m => m == 1);
            // Counts the tiles in sight at hour 25 and at hour 5, giving 30 frames after each
            // change for the fog to update. Fewer must be in sight at night.
            potyczka.godzina = 25;
            f.Klatki(30);
            int noc = Enumerable.Range(0, 64).Sum(x => Enumerable.Range(0, 64).Count(y => ja.mgla_wojny[x, y] == 2));
            potyczka.godzina = 5;
            f.Klatki(30);
            int dzien = Enumerable.Range(0, 64).Sum(x => Enumerable.Range(0, 64).Count(y => ja.mgla_wojny[x, y] == 2));
            Assert.True(dzien > noc, dzien + " > " + noc);
        }

        [Fact]
        public void B08_ArrowKeysAndScreenEdgeMoveTheCameraWithinTheMapAndTheMinimapMovesIt()
        {
            C_Kamera kamera = potyczka.kamera;
            kamera.pozycja = new Point(10, 10);
            // interwal_przewijania is zeroed before each move so the camera may scroll at once.
            // With the mouse mid-screen, Left moves it one tile left.
            Refleksja.Ustaw(kamera, "interwal_przewijania", 0);
            Mysz(600, 300, false, false);
            Klawisz(Keys.Left);
            kamera.Poruszanie();
            Assert.Equal(new Point(9, 10), kamera.pozycja);
            Klawisz(Keys.None);
            Refleksja.Ustaw(kamera, "interwal_przewijania", 0);
            // The mouse on the bottom-right pixel (1279, 767) moves the camera one tile down only.
            Mysz(1279, 767, false, false);
            kamera.Poruszanie();
            Assert.Equal(new Point(10, 11), kamera.pozycja);
            // At the largest position on a 64-tile map, (64 - 33, 64 - 24) = (31, 40), the same
            // edge push changes nothing.
            kamera.pozycja = new Point(64 - 33, 64 - 24);
            Refleksja.Ustaw(kamera, "interwal_przewijania", 0);
            kamera.Poruszanie();
            Assert.Equal(new Point(64 - 33, 64 - 24), kamera.pozycja);

            C_Minimapa minimapa = (C_Minimapa)f.Kontrolka("potyczka", "minimapa");
            // The 64-tile map is centred in a 200 by 175 minimap area, offset by (68, 55). Holding
            // the right button over map tile (40, 30) centres the camera there: (40 - 16, 30 - 12)
            // = (24, 18).
            int dx = (200 - 64) / 2, dy = (175 - 64) / 2;
            Mysz((int)minimapa.pozycja.X + dx + 40, (int)minimapa.pozycja.Y + dy + 30, false, false, true, true);
            minimapa.Czynnosc();
            Assert.Equal(new Point(40 - 16, 30 - 12), kamera.pozycja);
        }

        [Fact]
        public void B09_InGameChatReachesEveryPlayersChatPanel()
        {
            // Chat typed in the skirmish panel shows as "host: gg" and reaches the guest as a GAME
            // chat. The guest's line then shows in the same panel.
            C_Core.PobierzCore().Obsluga_PanelTextBoxa("gg");
            Func<string[]> panel = () => Refleksja.Wpisy(f.Kontrolka("potyczka", "chatpanel"));
            f.Czekaj(() => panel().Contains("host: gg"), 600, "own line");
            f.Czekaj(() => gosc.Odebral("0#GAME#CHAT#gg#"), 600, "line reaches the guest");
            gosc.Rozkaz("GAME#CHAT#hej#");
            f.Czekaj(() => panel().Contains("gosc: hej"), 600, "guest line");

            // After a typed character a held Backspace repeats at its own 7-call delay.
            C_TextBoxPanel pole = (C_TextBoxPanel)f.Kontrolka("potyczka", "textpanel");
            pole.ukryta = false;
            pole.napis = "xxxx";
            Klawisz(Keys.A);
            // Runs Obsluga until the typed A appears. The 30 calls are only an upper bound.
            for (int i = 0; i < 30 && pole.napis != "xxxxa"; i++) pole.Obsluga();
            Klawisz(Keys.Back, true);
            List<int> kasowania = new List<int>();
            for (int i = 0; i < 40 && kasowania.Count < 3; i++)
            {
                int dlugosc = pole.napis.Length;
                pole.Obsluga();
                if (pole.napis.Length < dlugosc) kasowania.Add(i);
            }
            // Only the gaps after the first deletion are compared, so the first delay may differ
            // from 7.
            Assert.Equal(new[] { 7, 7 }, new[] { kasowania[1] - kasowania[0], kasowania[2] - kasowania[1] });
            Klawisz(Keys.None);
            // Reset puts the text box back for the facts that follow.
            pole.Reset();
        }

        [Fact]
        public void B10_SelectorButtonsSwitchTheSidePanelTabs()
        {
            // Index 0 stays null so that sel[n] is the button of tab n.
            C_ButtonSelectPanel[] sel = { null, (C_ButtonSelectPanel)f.Kontrolka("potyczka", "sel1"), (C_ButtonSelectPanel)f.Kontrolka("potyczka", "sel2"), (C_ButtonSelectPanel)f.Kontrolka("potyczka", "sel3") };
            // Each selector click shows its tab and hides the others along with their buttons,
            // such as b_exploiter or b_exit. wybrana moves to the clicked button only.
            Kliknij(sel[2]);
            Assert.False(f.Kontrolka("potyczka", "zakladka2").ukryta);
            Assert.True(f.Kontrolka("potyczka", "zakladka1").ukryta && f.Kontrolka("potyczka", "b_exploiter").ukryta);
            Assert.True(f.Kontrolka("potyczka", "zakladka3").ukryta);
            Assert.True(sel[2].wybrana && !sel[1].wybrana && !sel[3].wybrana);
            Kliknij(sel[3]);
            Assert.False(f.Kontrolka("potyczka", "b_exit").ukryta);
            Assert.True(f.Kontrolka("potyczka", "zakladka2").ukryta);
            Assert.True(sel[3].wybrana && !sel[2].wybrana);
            Kliknij(sel[1]);
            Assert.False(f.Kontrolka("potyczka", "zakladka1").ukryta);
            Assert.True(f.Kontrolka("potyczka", "b_exit").ukryta);
            Assert.True(sel[1].wybrana && !sel[3].wybrana);
        }

        [Fact]
        public void C01_ConsoleKeepsTheNewestLinesAndTheOldestFallsOut()
        {
            C_Konsola konsola = C_Konsola.PobierzKonsole();
            Func<string[]> linie = () => Refleksja.Wpisy(konsola);
            konsola.Wyczysc();
            // Fills all 30 lines after clearing. One more line pushes "linia 0" out at the top and
            // puts the new line last.
            for (int i = 0; i < C_Konsola.ilosc_wpisow; i++) konsola.DodajWpis("linia " + i);
            Assert.Equal("linia 0", linie()[0]);
            konsola.DodajWpis("nowa");
            Assert.Equal("linia 1", linie()[0]);
            Assert.Equal("nowa", linie()[C_Konsola.ilosc_wpisow - 1]);
            Assert.DoesNotContain("linia 0", linie());
            float fade = Refleksja.Pole<float>(Refleksja.Pole<Array>(konsola, "wpisy").GetValue(C_Konsola.ilosc_wpisow - 1), "fade");
            // One Obsluga call must lower the new line's fade.
            konsola.Obsluga();
            Assert.True(Refleksja.Pole<float>(Refleksja.Pole<Array>(konsola, "wpisy").GetValue(C_Konsola.ilosc_wpisow - 1), "fade") < fade);
        }

        [Fact]
        public void C01b_FocusWalkEndsWhenNoControlCanTakeItAndHoverFocusesOne()
        {
            C_Ekran ekran = new C_Ekran("tlo", false);
            ekran.NowaKontrolka(new C_KickBox("a", new Vector2(100, 100), x => { }));
            ekran.NowaKontrolka(new C_KickBox("b", new Vector2(300, 100), x => { }));
            ekran.Kontrolka("a").enabled = false;
            ekran.Kontrolka("b").enabled = false;
            // With both boxes disabled, walking the focus down and then up has to return. Once b
            // is enabled, a walk down lands on it.
            ekran.PrzejdzWDol();
            ekran.PrzejdzWGore();
            ekran.Kontrolka("b").enabled = true;
            ekran.PrzejdzWDol();
            Assert.Equal("b", ekran.fokus);

            // Every control was disabled when added, so none had the focus before the hover.
            C_Ekran bez_fokusa = new C_Ekran("tlo", false);
            bez_fokusa.NowaKontrolka(new C_KickBox("c", new Vector2(100, 100), x => { }, 0, false));
            bez_fokusa.Kontrolka("c").enabled = true;
            // The mouse at (110, 110) lies inside box c placed at (100, 100), so Sterowanie gives
            // c the focus on hover.
            Mysz(110, 110, false, false);
            bez_fokusa.Sterowanie();
            Assert.Equal("c", bez_fokusa.fokus);
        }

        [Fact]
        public void C02_ShippedMapLoadsWithItsStartsDepositsAndBlockedTiles()
        {
            C_Mapa mapa = new C_Mapa();
            // The quad map is 96 by 96 tiles with four starts at its corners and twelve Petra7
            // deposits, one of them at (18, 14). Every start has X in 3..92 and Y in 2..90.
            mapa.ZaladujMape("quad");
            Assert.Equal(4, mapa.iloscgraczy);
            Assert.Equal(new Point(96, 96), mapa.wymiar);
            Assert.Equal(new[] { new Point(12, 12), new Point(82, 12), new Point(12, 82), new Point(82, 82) }, mapa.startowiska);
            Assert.All(mapa.startowiska, s => Assert.True(s.X >= 3 && s.X <= 96 - 4 && s.Y >= 2 && s.Y <= 96 - 6));
            Assert.Equal(12, mapa.obiekty.Count(o => o is O_Petra7));
            Assert.True(mapa.CzyTuJestZloze(new Point(18, 14)));
            Assert.Equal("desert", mapa.rodzaj_terenu);
            Assert.True(mapa.pola[48, 40].blokada && mapa.pola[40, 48].blokada);
            Assert.False(mapa.pola[12, 12].Wolne() == false);
            // The map has 2 * 24 - 1 = 47 blocked tiles in all, including (48, 40) and (40, 48).
            Assert.Equal(2 * 24 - 1, Enumerable.Range(0, 96).Sum(x => Enumerable.Range(0, 96).Count(y => mapa.pola[x, y].blokada)));
        }

        [Fact]
        public void Y01_HostsMenuClosesTheServerForEveryone()
        {
            // Action 7 closes the server. The guest gets CLOSE, and the host returns to net as
            // neither server nor client.
            C_Core.PobierzCore().Obsluga_menu(7);
            f.Czekaj(() => gosc.Sterowanie("CLOSE#"), 300, "CLOSE");
            f.Czekaj(() => gra.menu.aktualnyekran == "net", 300, "host back on net");
            Assert.False(C_Siec.PobierzSiec().czy_serwer || C_Siec.PobierzSiec().czy_klient);
            gosc.Dispose();
        }

        /// <summary>
        /// Joins a server played by the test on 8888; it answers with the control packets given.
        /// </summary>
        Socket DolaczDoSerwera(TcpListener serwer, params string[] sterowanie)
        {
            ((C_TextBox)f.Kontrolka("net", "ip")).napis = "127.0.0.1";
            ((C_TextBox)f.Kontrolka("net", "nick")).napis = "gracz";
            // Accepting starts before the join so the game's connection is not missed, and Result
            // waits for it. Each control packet is sent as ASCII framed "-1%" + packet + "%~".
            Task<Socket> przyjety = serwer.AcceptSocketAsync();
            C_Core.PobierzCore().Obsluga_menu(6);
            Socket soket = przyjety.Result;
            foreach (string s in sterowanie) soket.Send(Encoding.ASCII.GetBytes("-1%" + s + "%~"));
            return soket;
        }

        [Fact]
        public void Y02_JoiningServerOfAnotherVersionShowsWrongVersionThenTheConnectionIsLost()
        {
            TcpListener serwer = new TcpListener(IPAddress.Loopback, 8888);
            // ReuseAddress is set before Start so port 8888 can be bound again after the game's
            // own server used it.
            serwer.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            serwer.Start();
            try
            {
                // An ACCEPT carrying another version first shows "Wrong version" on server_temp.
                // The link then ends as "connection lost".
                Socket soket = DolaczDoSerwera(serwer, "ACCEPT#ALPHA 1.99#");
                C_Label blad = (C_Label)f.Kontrolka("server_temp", "blad");
                f.Czekaj(() => blad.napis == "Wrong version", 300, "wrong version");
                f.Czekaj(() => gra.menu.aktualnyekran == "server_error", 600, "error screen");
                Assert.Equal("connection lost", ((C_Label)f.Kontrolka("server_error", "blad")).napis);
                f.Czekaj(() => gra.menu.aktualnyekran == "net", 600, "timer back to net");
                soket.Close();

                // With UST, PRZEWIN and an ACCEPT of the game's own version, the client ends on
                // the server screen with index 1.
                soket = DolaczDoSerwera(serwer, "UST#1#", "PRZEWIN#0#", "ACCEPT#" + gra.ustawienia.wersja + "#");
                f.Czekaj(() => C_Siec.PobierzSiec().klient.moj_indeks == 1 && gra.menu.aktualnyekran == "server", 300, "joined");
                // A CLOSE packet gives "server closed" rather than "connection lost".
                soket.Send(Encoding.ASCII.GetBytes("-1%CLOSE#%~"));
                f.Czekaj(() => gra.menu.aktualnyekran == "server_error", 300, "closed");
                f.Czekaj(() => ((C_Label)f.Kontrolka("server_error", "blad")).napis == "server closed", 300, "server closed");
                f.Czekaj(() => gra.menu.aktualnyekran == "net", 600, "timer back to net");
                soket.Close();

                // Without an ACCEPT the client still enters the server screen. Linger with a zero
                // timeout makes Close reset the connection instead of closing it gracefully, which
                // the client reports as "connection lost".
                soket = DolaczDoSerwera(serwer, "UST#1#", "PRZEWIN#0#");
                f.Czekaj(() => gra.menu.aktualnyekran == "server", 300, "joined again");
                soket.LingerState = new LingerOption(true, 0);
                soket.Close();
                f.Czekaj(() => gra.menu.aktualnyekran == "server_error", 600, "lost");
                f.Czekaj(() => ((C_Label)f.Kontrolka("server_error", "blad")).napis == "connection lost", 300, "connection lost");
                f.Czekaj(() => gra.menu.aktualnyekran == "net", 600, "timer back to net");

                // A server that closes the link gracefully ends the client's receiving.
                soket = DolaczDoSerwera(serwer, "UST#1#", "PRZEWIN#0#");
                // Reads what the client has already sent, then shuts down both directions before
                // closing. The client's receive thread, read from its wezel, must end within the
                // wait.
                f.Czekaj(() => gra.menu.aktualnyekran == "server" && soket.Available > 0, 300, "first batch");
                soket.Receive(new byte[soket.Available]);
                soket.Shutdown(SocketShutdown.Both);
                soket.Close();
                System.Threading.Thread odbieranie = Refleksja.Pole<System.Threading.Thread>(Refleksja.Pole<C_Wezel>(C_Siec.PobierzSiec().klient, "wezel"), "watek_odbierania");
                f.Czekaj(() => !odbieranie.IsAlive, 100, "receiving ends");
            }
            finally
            {
                // Stop runs even when an assertion fails, so port 8888 is released.
                serwer.Stop();
            }
        }

        [Fact]
        public void Z01_OptionsExitAsksNoReturnsAndYesEndsTheGame()
        {
            C_zakladka3E pytanie = (C_zakladka3E)f.Kontrolka("potyczka", "zakladka3e");
            ((C_Zakladki)f.Kontrolka("potyczka", "zakladki")).PokazZakladke(3);
            // b_exit opens a yes/no question and hides itself. "No" closes the question, brings
            // b_exit back and leaves _shouldExit false.
            Kliknij((C_But)f.Kontrolka("potyczka", "b_exit"));
            Assert.False(pytanie.ukryta || f.Kontrolka("potyczka", "b_exit_yes").ukryta);
            Assert.True(f.Kontrolka("potyczka", "b_exit").ukryta);
            Kliknij((C_But)f.Kontrolka("potyczka", "b_exit_no"));
            Assert.True(pytanie.ukryta);
            Assert.False(f.Kontrolka("potyczka", "b_exit").ukryta);
            Assert.False(Refleksja.Pole<bool>(gra, "_shouldExit"));

            Kliknij((C_But)f.Kontrolka("potyczka", "b_exit"));
            // "Yes" sets the game's _shouldExit.
            Kliknij((C_But)f.Kontrolka("potyczka", "b_exit_yes"));
            Assert.True(Refleksja.Pole<bool>(gra, "_shouldExit"));

            // After resetting the flag, menu action 2 must set it as well.
            Refleksja.Ustaw(gra, "_shouldExit", false);
            C_Core.PobierzCore().Obsluga_menu(2);
            Assert.True(Refleksja.Pole<bool>(gra, "_shouldExit"));
        }
    }
}
