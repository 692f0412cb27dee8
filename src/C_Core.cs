/*
 * Builds every menu screen of the game and handles the callbacks their controls fire, reachable
 * from elsewhere through the static instance that the constructor sets. KonstruktorMenu registers
 * screens and their controls. It wires buttons and timers to Obsluga_menu with an integer code
 * that selects a switch case, and wires text boxes to the chat senders. Obsluga_menu moves between
 * screens and prepares the lobby before hosting or joining, while Startowanie checks the lobby's
 * slot controls before sending the start message. A C_Core must be constructed before any
 * PobierzCore call, and the Game1 and C_Siec singletons are fetched afresh on each callback.
 */
namespace DC2
{
    /// <summary>
    /// Główna klasa, służy jako interface do różnych obiektów, które nie mogą się do siebie bezpośrednio przywoływać
    /// </summary>
    public class C_Core
    {
        //------------------------------
        // Zmienne
        //------------------------------

        //--Obiekty

        /// <summary>
        /// Obiekt przechowujący wzorzec
        /// </summary>
        static public C_Core instance;

        /// <summary>
        /// Obiekt gry
        /// </summary>
        public Game1 game;

        //------------------------------
        // Metody
        //------------------------------

        //--Wzorzec--

        /// <summary>
        /// Zwraca instancję obiektu
        /// </summary>
        static public C_Core PobierzCore()
        {
            // Throws rather than returning null when no C_Core has been constructed yet, so
            // callers never need a null check.
            if (instance == null) throw new System.Exception("Niezainicjowano core");
            return instance;
        }

        //--Konstruktor--

        /// <summary>
        /// Konstruktor klasy
        /// </summary>
        /// <param name="gra">Game1</param>
        public C_Core(Game1 gra)
        {
            // Each construction overwrites the static instance, so after two constructions
            // PobierzCore returns the second object.
            instance = this;
            game = gra;
        }

        //--Menu--

        public void KonstruktorMenu(C_Menu menu)
        {
            //--Ekran główny--
            menu.DodajEkran("ladowanie", new C_Ekran("ladowanie_tlo", true));
            // The loading screen's timer is handed Obsluga_menu and code 3; case 3 there switches
            // to the main screen and makes the mouse cursor visible.
            menu.Ekran("ladowanie").NowaKontrolka(new C_Stoper("stoper", Obsluga_menu, 3, 100, false));
            // The second timer is handed Zaladuj_zasoby, which ignores the code it receives, so
            // the 0 here has no effect there.
            menu.Ekran("ladowanie").NowaKontrolka(new C_Stoper("stoper2", Zaladuj_zasoby, 0, 10, false));

            menu.DodajEkran("glowne", new C_Ekran("glowne_tlo", true));
            menu.Ekran("glowne").NowaKontrolka(new C_Animacja("logoDC", new Microsoft.Xna.Framework.Vector2(337, 0), "logo", 14, 4, false));
            // Codes 1 and 2 select the Obsluga_menu cases that open the network screen and close
            // the game.
            menu.Ekran("glowne").NowaKontrolka(new C_ButtonL("przycisk",  new Microsoft.Xna.Framework.Vector2(460, 450), "MULTIPLAYER", Obsluga_menu, 1));
            menu.Ekran("glowne").NowaKontrolka(new C_ButtonL("przycisk2", new Microsoft.Xna.Framework.Vector2(460, 525), "EXIT", Obsluga_menu, 2));
            // Requires the Game1 singleton and its settings to exist when the menu is built, since
            // the version text is read here.
            menu.Ekran("glowne").NowaKontrolka(new C_Label("label1", new Microsoft.Xna.Framework.Vector2(835, 220), Game1.PobierzGame().ustawienia.wersja, "FontP2", 1.2f));
            menu.Ekran("glowne").NowaKontrolka(new C_Label("label2", new Microsoft.Xna.Framework.Vector2(1060, 735), "www.game-remake.example", "FontP-1", 0.8f));
            menu.Ekran("glowne").NowaKontrolka(new C_Label("label3", new Microsoft.Xna.Framework.Vector2(10, 705), "by Dalnoza", "FontP-1", 0.8f));
            menu.Ekran("glowne").NowaKontrolka(new C_Label("label4", new Microsoft.Xna.Framework.Vector2(10, 735), "dalnoza@privitix.net", "FontP-1", 0.8f));
            //--------------------

            //--Ekran net--
            menu.DodajEkran("net", new C_Ekran("net_tlo", true));
            menu.Ekran("net").NowaKontrolka(new C_Animacja("ziemia", new Microsoft.Xna.Framework.Vector2(669, 42), "ziemia", 59, 4, true, 0, false, false));
            menu.Ekran("net").NowaKontrolka(new C_Animacja("neta", new Microsoft.Xna.Framework.Vector2(384, 474), "neta", 12, 4, true, 0, false, false));
            menu.Ekran("net").NowaKontrolka(new C_Animacja("netb", new Microsoft.Xna.Framework.Vector2(678, 538), "netb", 11, 4, true, 0, false, false));
            menu.Ekran("net").NowaKontrolka(new C_Animacja("netc", new Microsoft.Xna.Framework.Vector2(525, 77), "netc", 9, 4, true, 0, false, false));
            menu.Ekran("net").NowaKontrolka(new C_Animacja("netd", new Microsoft.Xna.Framework.Vector2(885, 8), "netd", 29, 4, true, 0, false, false));
            menu.Ekran("net").NowaKontrolka(new C_Animacja("nete", new Microsoft.Xna.Framework.Vector2(704, 454), "nete", 13, 4, true, 0, false, false));
            menu.Ekran("net").NowaKontrolka(new C_Label("label", new Microsoft.Xna.Framework.Vector2(192, 70), "NETWORK", "Header", 1.0f));
            // Codes 4, 5 and 6 route to going back to the main screen, hosting and joining in
            // Obsluga_menu.
            menu.Ekran("net").NowaKontrolka(new C_ButtonM("wstecz", new Microsoft.Xna.Framework.Vector2(854, 702), "MAIN MENU", Obsluga_menu, 4));
            menu.Ekran("net").NowaKontrolka(new C_ButtonM("server", new Microsoft.Xna.Framework.Vector2(189, 143), "ACT AS SERVER", Obsluga_menu, 5));
            menu.Ekran("net").NowaKontrolka(new C_ButtonM("client", new Microsoft.Xna.Framework.Vector2(189, 220), "JOIN TO SERVER", Obsluga_menu, 6));
            menu.Ekran("net").NowaKontrolka(new C_Label("labelip", new Microsoft.Xna.Framework.Vector2(195, 310), "IP:", "Font1"));
            // The ip and nick boxes are read by name in Obsluga_menu: an empty nick stops both
            // hosting and joining, and ip is the address joined in case 6.
            menu.Ekran("net").NowaKontrolka(new C_TextBox("ip", new Microsoft.Xna.Framework.Vector2(237, 310), new Microsoft.Xna.Framework.Vector2(200, 27), "", "Font2"));
            menu.Ekran("net").NowaKontrolka(new C_Label("labelnick", new Microsoft.Xna.Framework.Vector2(195, 450), "Nick:", "Font1"));
            menu.Ekran("net").NowaKontrolka(new C_TextBox("nick", new Microsoft.Xna.Framework.Vector2(262, 450), new Microsoft.Xna.Framework.Vector2(170, 27), "", "Font2"));
            //--------------------

            //--Ekran server_temp--
            menu.DodajEkran("server_temp", new C_Ekran("server_tlo", true));
            // Synchronization screen that a joining client ends on after case 6; the procent label
            // starts at 0%.
            menu.Ekran("server_temp").NowaKontrolka(new C_Label("label", new Microsoft.Xna.Framework.Vector2(440, 330), "...SYNCHRONIZATION...", "Header", 1.0f));
            menu.Ekran("server_temp").NowaKontrolka(new C_Label("procent", new Microsoft.Xna.Framework.Vector2(610, 365), "0%", "Header", 1.0f));

            // Empty error label placed at the same spot as the fixed message on server_error.
            menu.Ekran("server_temp").NowaKontrolka(new C_Label("blad", new Microsoft.Xna.Framework.Vector2(500, 405), "", "Fontp0", 1.5f));
            //--------------------

            //--Ekran server_error--
            menu.DodajEkran("server_error", new C_Ekran("server_tlo", true));
            menu.Ekran("server_error").NowaKontrolka(new C_Label("blad", new Microsoft.Xna.Framework.Vector2(500, 405), "connection lost", "Fontp0", 1.5f));
            // This timer carries code 9, whose case returns to the network screen.
            menu.Ekran("server_error").NowaKontrolka(new C_Stoper("stoper", Obsluga_menu, 9, 200, false));
            //--------------------

            //--Ekran server--
            menu.DodajEkran("server", new C_Ekran("server_tlo", true));
            // Codes 7 and 8 leave the lobby and toggle the gate lock.
            menu.Ekran("server").NowaKontrolka(new C_ButtonS("wyjdz", new Microsoft.Xna.Framework.Vector2(879, 725), "MENU", Obsluga_menu, 7));
            menu.Ekran("server").NowaKontrolka(new C_ButtonS("blokada", new Microsoft.Xna.Framework.Vector2(998, 725), "LOCK", Obsluga_menu, 8));
            // START calls Startowanie, which ignores its argument; case 5 disables this button and
            // case 8 enables it only while the gate reports blokada.
            menu.Ekran("server").NowaKontrolka(new C_ButtonS("start", new Microsoft.Xna.Framework.Vector2(1117, 725), "START", Startowanie, 0, false));
            menu.Ekran("server").NowaKontrolka(new C_Animacja("pasek", new Microsoft.Xna.Framework.Vector2(0, 0), "pasek", 23, 5, true, 0, false, false));
            menu.Ekran("server").NowaKontrolka(new C_Animacja("pasek2", new Microsoft.Xna.Framework.Vector2(1227, 0), "pasek", 23, 5, true, 11, true, false));

            // Column headers for the eight slot rows below.
            menu.Ekran("server").NowaKontrolka(new C_Label("table1", new Microsoft.Xna.Framework.Vector2(59, 6), "Type", "Table", 0.8f));
            menu.Ekran("server").NowaKontrolka(new C_Label("table2", new Microsoft.Xna.Framework.Vector2(227, 6), "Race", "Table", 0.8f));
            menu.Ekran("server").NowaKontrolka(new C_Label("table3", new Microsoft.Xna.Framework.Vector2(397, 6), "Name", "Table", 0.8f));
            menu.Ekran("server").NowaKontrolka(new C_Label("table4", new Microsoft.Xna.Framework.Vector2(656, 6), "Color", "Table", 0.8f));
            menu.Ekran("server").NowaKontrolka(new C_Label("table5", new Microsoft.Xna.Framework.Vector2(796, 6), "Team", "Table", 0.8f));
            menu.Ekran("server").NowaKontrolka(new C_Label("table6", new Microsoft.Xna.Framework.Vector2(932, 6), "Location", "Table", 0.8f));
            menu.Ekran("server").NowaKontrolka(new C_Label("table7", new Microsoft.Xna.Framework.Vector2(1030, 6), "Kick", "Table", 0.8f));
            menu.Ekran("server").NowaKontrolka(new C_Label("table8", new Microsoft.Xna.Framework.Vector2(1130, 6), "Ready", "Table", 0.8f));
            menu.Ekran("server").NowaKontrolka(new C_Label("labelwersja", new Microsoft.Xna.Framework.Vector2(1080, 280), Game1.PobierzGame().ustawienia.wersja, "FontP2", 0.8f));

            menu.Ekran("server").NowaKontrolka(new C_ChatBox("chat", new Microsoft.Xna.Framework.Vector2(32, 517)));
            menu.Ekran("server").NowaKontrolka(new C_Label("table00", new Microsoft.Xna.Framework.Vector2(40, 725), "Chat", "Table", 0.8f));
            // Text entered here goes to Obsluga_TextBoxa, which sends it through the network
            // client.
            menu.Ekran("server").NowaKontrolka(new C_TextBox("textbox", new Microsoft.Xna.Framework.Vector2(160, 725), new Microsoft.Xna.Framework.Vector2(580, 27), "", "Font2", Obsluga_TextBoxa, 0.75f));

            // mapy is reset to map 0 and enabled or disabled by cases 5, 6 and 8 of Obsluga_menu.
            menu.Ekran("server").NowaKontrolka(new C_Mapy("mapy", new Microsoft.Xna.Framework.Vector2(32, 320)));
            // podgladmapy supplies the map's player count that Startowanie checks both start
            // locations and the number of players against.
            menu.Ekran("server").NowaKontrolka(new C_PodgladMapy("podgladmapy", new Microsoft.Xna.Framework.Vector2(1043, 316)));

            // The slots must keep the names slot0 to slot7 because Obsluga_menu and Startowanie
            // build these names from a loop index 0 to 7; each slot also receives the menu.
            menu.Ekran("server").NowaKontrolka(new C_Slot("slot0", new Microsoft.Xna.Framework.Vector2(53, 29), 0, menu));
            menu.Ekran("server").NowaKontrolka(new C_Slot("slot1", new Microsoft.Xna.Framework.Vector2(53, 60), 1, menu));
            menu.Ekran("server").NowaKontrolka(new C_Slot("slot2", new Microsoft.Xna.Framework.Vector2(53, 90), 2, menu));
            menu.Ekran("server").NowaKontrolka(new C_Slot("slot3", new Microsoft.Xna.Framework.Vector2(53, 121), 3, menu));
            menu.Ekran("server").NowaKontrolka(new C_Slot("slot4", new Microsoft.Xna.Framework.Vector2(53, 151), 4, menu));
            menu.Ekran("server").NowaKontrolka(new C_Slot("slot5", new Microsoft.Xna.Framework.Vector2(53, 182), 5, menu));
            menu.Ekran("server").NowaKontrolka(new C_Slot("slot6", new Microsoft.Xna.Framework.Vector2(53, 212), 6, menu));
            menu.Ekran("server").NowaKontrolka(new C_Slot("slot7", new Microsoft.Xna.Framework.Vector2(53, 243), 7, menu));

            menu.Ekran("server").NowaKontrolka(new C_Label("label1", new Microsoft.Xna.Framework.Vector2(795, 527), "Storage Cells", "Font1", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Label("label2", new Microsoft.Xna.Framework.Vector2(795, 557), "Artifacts", "Font1", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Label("label3", new Microsoft.Xna.Framework.Vector2(795, 586), "Erupting Vents", "Font1", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Label("label4", new Microsoft.Xna.Framework.Vector2(795, 616), "Renevable Vents", "Font1", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Label("label5", new Microsoft.Xna.Framework.Vector2(795, 644), "P7 Quantity Multiplier", "Font1", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Label("label6", new Microsoft.Xna.Framework.Vector2(795, 674), "P7 Flow Multiplier", "Font1", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Label("label7", new Microsoft.Xna.Framework.Vector2(795, 702), "Commander Rank", "Font1", 0.75f));
            //--------------------

            //--Ekran potyczka--
            menu.DodajEkran("potyczka", new C_Ekran("potyczka_tlo", false));
            menu.Ekran("potyczka").NowaKontrolka(new C_Minimapa("minimapa", new Microsoft.Xna.Framework.Vector2(1067, 7)));
            // Panel chat text goes to Obsluga_PanelTextBoxa, a separate network send from the
            // lobby chat.
            menu.Ekran("potyczka").NowaKontrolka(new C_TextBoxPanel("textpanel", new Microsoft.Xna.Framework.Vector2(0,738), "Font2", Obsluga_PanelTextBoxa, 0.75f));
            menu.Ekran("potyczka").NowaKontrolka(new C_ChatPanel("chatpanel", new Microsoft.Xna.Framework.Vector2(10, 625)));
            menu.Ekran("potyczka").NowaKontrolka(new C_Money("petra7", new Microsoft.Xna.Framework.Vector2(1122, 649),123456));
            menu.Ekran("potyczka").NowaKontrolka(new C_Label("opis", new Microsoft.Xna.Framework.Vector2(1061, 590), "Storage Cells", "FontP2", 0.75f));
            menu.Ekran("potyczka").NowaKontrolka(new C_Zakladki(new Microsoft.Xna.Framework.Vector2(1090, 186)));
            // interakcja is read while the menu is built, so the skirmish object must already be
            // set up before KonstruktorMenu runs; the build button is bound to its ZbudujJednostki
            // with code 0.
            menu.Ekran("potyczka").NowaKontrolka(new C_ButtonBulid("build", new Microsoft.Xna.Framework.Vector2(1062, 612), C_Potyczka.PobierzPotyczke().interakcja.ZbudujJednostki, 0));
            menu.Ekran("potyczka").NowaKontrolka(new C_Zegar("zegar", new Microsoft.Xna.Framework.Vector2(1069, 679)));
            menu.Ekran("potyczka").NowaKontrolka(new C_Day("dni", new Microsoft.Xna.Framework.Vector2(1070, 728)));
            menu.Ekran("potyczka").NowaKontrolka(new C_Mining("przyrostP7", new Microsoft.Xna.Framework.Vector2(1220, 686)));

            // The tab buttons fetch the zakladki control by name and bind its PokazZakladke, so
            // they must be added after the C_Zakladki above; each passes its own number 1 to 3.
            menu.Ekran("potyczka").NowaKontrolka(new C_ButtonSelectPanel("sel1", new Microsoft.Xna.Framework.Vector2(1096, 192), 1, "Bulid Panel", ((C_Zakladki)(menu.Ekran("potyczka").Kontrolka("zakladki"))).PokazZakladke, 1));
            menu.Ekran("potyczka").NowaKontrolka(new C_ButtonSelectPanel("sel2", new Microsoft.Xna.Framework.Vector2(1156, 192), 2, "Research Panel", ((C_Zakladki)(menu.Ekran("potyczka").Kontrolka("zakladki"))).PokazZakladke, 2));
            menu.Ekran("potyczka").NowaKontrolka(new C_ButtonSelectPanel("sel3", new Microsoft.Xna.Framework.Vector2(1216, 192), 3, "Options Panel", ((C_Zakladki)(menu.Ekran("potyczka").Kontrolka("zakladki"))).PokazZakladke, 3));

            //--------------------
        }

        /// <summary>
        /// Obsługuje TextBoxa
        /// </summary>
        /// <param name="napis">Opcjonalny napis</param>
        public void Obsluga_TextBoxa(string napis = "")
        {
            // Forwards lobby chat text to the network client; with the default argument an empty
            // string is passed.
            C_Siec.PobierzSiec().klient.WyslijChat(napis);
        }

        /// <summary>
        /// Obsługuje TextBoxa
        /// </summary>
        /// <param name="napis">Opcjonalny napis</param>
        public void Obsluga_PanelTextBoxa(string napis = "")
        {
            // Same as Obsluga_TextBoxa but through WyslijPanelChat, used by the skirmish screen's
            // text panel.
            C_Siec.PobierzSiec().klient.WyslijPanelChat(napis);
        }

        /// <summary>
        /// Ładuje zasoby gry
        /// </summary>
        /// <param name="nic">Parametr niewykorzystywany</param>
        public void Zaladuj_zasoby(int nic = 0)
        {
            //bts
			for (int i = 1; i <= 7; i++)
			{
                
				// Seven folders of 1383 frames each (0 to 1382 inclusive), 9681 loads in total,
				// all into the Bts store.
				for (int j = 0; j <= 1382; j++)
				{
                    // Left-pads the index to four digits with cumulative checks: 7 passes all
                    // three and becomes 0007, 42 passes two and becomes 0042, 1382 passes none, so
                    // folder 3 frame 42 loads desert/3/0042.
                    string numer = j.ToString();
                    if (j < 1000) numer = "0" + numer;
                    if (j <  100) numer = "0" + numer;
                    if (j <   10) numer = "0" + numer;

                    C_Zasoby.PobierzZasoby().Bts.Zaladuj("desert/" + i.ToString() + "/" + numer);
				}
			}

            //logo
			for (int i = 0; i <= 14; i++)
			{
				// Loads logo_0 through logo_14, fifteen images; here the index is appended without
				// padding.
				C_Zasoby.PobierzZasoby().Grafiki_Interface.Zaladuj("logo/logo_" + i);
			}
			//button
			C_Zasoby.PobierzZasoby().Grafiki_Interface.Zaladuj("button/button_0_0");
			C_Zasoby.PobierzZasoby().Grafiki_Interface.Zaladuj("button/button_0_1");
			C_Zasoby.PobierzZasoby().Grafiki_Interface.Zaladuj("button/button_0_2");
			C_Zasoby.PobierzZasoby().Grafiki_Interface.Zaladuj("button/button_0_3");
			C_Zasoby.PobierzZasoby().Grafiki_Interface.Zaladuj("button/button_0_4");
			C_Zasoby.PobierzZasoby().Grafiki_Interface.Zaladuj("button/button_1_0");
			C_Zasoby.PobierzZasoby().Grafiki_Interface.Zaladuj("button/button_2_0");
            
            //audio
            C_Zasoby.PobierzZasoby().Dzwieki.Zaladuj("active");
        }

        /// <summary>
        /// Runs from the host's START button and checks the lobby in a fixed order, stopping at the
        /// first failed rule and reporting it as a chat message; only when all rules pass does it
        /// send OK and then the start message. A slot counts as a player when its ukryta flag is
        /// false.
        /// </summary>
        public void Startowanie(int wybor = 0){
			int i;
			// Every occupied slot must have its procent label hidden, which is what the message
			// treats as synchronized.
			for (i = 0; i < 8; i++) {
				if (!((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).ukryta && !((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("procent" + i)).ukryta) {
					C_Siec.PobierzSiec().klient.WyslijChat("no all players are synchronized");
					return;
				}
			}
			// Every occupied slot must have its check box ticked.
			for (i = 0; i < 8; i++) {
				if (!((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).ukryta && !((C_CheckBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("check" + i)).zaznaczenie) {
					C_Siec.PobierzSiec().klient.WyslijChat("no all players are ready");
					return;
				}
			}
			int j;
			// Compares each unordered pair of slots once (i below j, 28 pairs); two occupied slots
			// with equal kolor values fail.
			for (i = 0; i <= 6; i++) {
				for (j = i + 1; j <= 7; j++) {
					if (!((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).ukryta && !((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + j)).ukryta &&
						((C_Kolory)Game1.PobierzGame().menu.Ekran("server").Kontrolka("kolory" + i)).kolor == ((C_Kolory)Game1.PobierzGame().menu.Ekran("server").Kontrolka("kolory" + j)).kolor) {
						C_Siec.PobierzSiec().klient.WyslijChat("players have to have different colours");
						return;
					}
				}
			}
			// Same pairwise scan on start locations: two occupied slots may not share a lokacja
			// value.
			for (i = 0; i <= 6; i++) {
				for (j = i + 1; j <= 7; j++) {
					if (!((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).ukryta && !((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + j)).ukryta &&
						((C_Location)Game1.PobierzGame().menu.Ekran("server").Kontrolka("startowisko" + i)).lokacja == ((C_Location)Game1.PobierzGame().menu.Ekran("server").Kontrolka("startowisko" + j)).lokacja) {
						C_Siec.PobierzSiec().klient.WyslijChat("players have to have different localizations");
						return;
					}
				}
			}
			// A location number larger than the map's player count fails; on a map reporting 4,
			// lokacja 5 is rejected while 4 passes.
			for (i = 0; i < 8; i++) {
				if (!((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).ukryta && 
					((C_Location)Game1.PobierzGame().menu.Ekran("server").Kontrolka("startowisko" + i)).lokacja >
					((C_PodgladMapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("podgladmapy")).ZwrocLiczbeGraczy())	{
					C_Siec.PobierzSiec().klient.WyslijChat("no all players have localization corrected with selected map");
					return;
				}
			}
			// Looks for an occupied slot whose flag differs from slot 0's flag; finding one breaks
			// out, while reaching i == 8 means none did. Example: slots 0 to 2 all with flag 2 and
			// the rest empty run i up to 8 and fail, while slot 1 with flag 3 breaks at i = 1.
			for (i = 1; i <= 8; i++) {
				if (i == 8) {
					C_Siec.PobierzSiec().klient.WyslijChat("need at least 2 teams");
					return;
				}
				if (!((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).ukryta &&
					((C_Flagi)Game1.PobierzGame().menu.Ekran("server").Kontrolka("flagi" + i)).flaga !=
					((C_Flagi)Game1.PobierzGame().menu.Ekran("server").Kontrolka("flagi0")).flaga) {
					break;
				}
			}

			// Counts occupied slots; 5 players on a map reporting 4 fails with map is too small.
			int graczy = 0;
			for (i = 0; i <= 7; i++) {
				if (!((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).ukryta ){
					graczy++;
				}
			}
			if (graczy > ((C_PodgladMapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("podgladmapy")).ZwrocLiczbeGraczy()) {
				C_Siec.PobierzSiec().klient.WyslijChat("map is too small");
				return;
			}
			// All checks passed: the OK chat line is sent first, then the start message.
			C_Siec.PobierzSiec().klient.WyslijChat("OK");
			C_Siec.PobierzSiec().klient.WyslijStart();
		}

        //--Pozostałe--

		public Microsoft.Xna.Framework.Color ZwrocKolor(int numer) {
			// Maps player colour index 0 to 7 to a fixed colour and 100 to the neutral grey; any
			// other value, such as 8 or -1, falls through to White.
			if (numer == 0)
				return Microsoft.Xna.Framework.Color.Red;
			if (numer == 1)
				return new Microsoft.Xna.Framework.Color(40, 40, 200, 255);
			if (numer == 2)
				return Microsoft.Xna.Framework.Color.Yellow;
			if (numer == 3)
				return Microsoft.Xna.Framework.Color.Violet;
			if (numer == 4)
				return Microsoft.Xna.Framework.Color.LawnGreen;
			if (numer == 5)
				return new Microsoft.Xna.Framework.Color(75, 75, 75, 255);
			if (numer == 6)
				return Microsoft.Xna.Framework.Color.Coral;
			if (numer == 7)
				return Microsoft.Xna.Framework.Color.Aqua;
            if (numer == 100)
                return new Microsoft.Xna.Framework.Color(50, 50, 50, 255);//neutralny
			return Microsoft.Xna.Framework.Color.White;
		}

        /// <summary>
        /// Dispatches on the code a button or timer was created with; codes without a case,
        /// including the default 0, do nothing.
        /// </summary>
        public void Obsluga_menu(int wybor = 0)
        {
            int i;
            int j;
            switch (wybor)
            {
                case 1:
                    game.menu.ZmienEkran("net");
                    break;
                case 2:
                    game.Zamknij();
                    break;
                // Reached from the loading timer; besides going to the main screen it makes the
                // cursor visible, which case 4 does not.
                case 3:
                    game.menu.ZmienEkran("glowne");
                    C_Mysz.PobierzMysz().widoczny = true;
                    break;
                case 4:
                    game.menu.ZmienEkran("glowne");
                    break;
                case 5:
                    // Hosting needs a non-empty nick; otherwise the click does nothing and the net
                    // screen stays.
                    if (((C_TextBox)Game1.PobierzGame().menu.Ekran("net").Kontrolka("nick")).napis.Length > 0)
                    {
                        // Hides, resets and unlocks all eight slots and clears the chat and its
                        // text box before a new lobby, so nothing from an earlier session shows.
                        for (i = 0; i < 8; i++)
                        {
                            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).Ukryj();
                            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).Reset();
                            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + i)).UnLock();
                        }
                        ((C_ChatBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("chat")).Wyczysc();
                        ((C_TextBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("textbox")).napis = "";
                        ((C_Mapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("mapy")).Zaznacz_mape(0);
                        ((C_Mapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("mapy")).enabled = true;
                        // The server is started before the local client connects to it through the
                        // loopback address below; the host gets an enabled map list and visible
                        // LOCK and START buttons, with START disabled until the gate is locked.
                        C_Siec.PobierzSiec().PostawSerwer();
                        ((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("blokada")).ukryta = false;
                        ((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("start")).ukryta = false;
                        ((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("blokada")).napis = "LOCK";
                        ((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("start")).enabled = false;
                        // The screen changes only if connecting succeeds; on failure the net
                        // screen stays.
                        if (C_Siec.PobierzSiec().PodlaczDoServera("127.0.0.1"))
                        {
                            game.menu.ZmienEkran("server");
                        }
                    }
                    break;
                case 6:
                    // Joining runs the same reset, but the map list is disabled and the lock and
                    // start buttons are hidden.
                    if (((C_TextBox)Game1.PobierzGame().menu.Ekran("net").Kontrolka("nick")).napis.Length > 0)
                    {
                        for (j = 0; j < 8; j++)
                        {
                            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + j)).Ukryj();
                            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + j)).Reset();
                            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + j)).UnLock();
                        }
                        ((C_ChatBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("chat")).Wyczysc();
                        ((C_TextBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("textbox")).napis = "";
                        ((C_Mapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("mapy")).Zaznacz_mape(0);
                        ((C_Mapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("mapy")).enabled = false;
                        ((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("blokada")).ukryta = true;
                        ((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("start")).ukryta = true;
                        // Connects to the address typed in the ip box; on success it shows server
                        // and then server_temp, so the client ends on the synchronization screen.
                        if (C_Siec.PobierzSiec().PodlaczDoServera(((C_TextBox)Game1.PobierzGame().menu.Ekran("net").Kontrolka("ip")).napis))
                        {
                            game.menu.ZmienEkran("server");
                            game.menu.ZmienEkran("server_temp");
                        }
                    }
                    break;
                case 7:
                    // The host closes its whole server, while a client only leaves it; czy_serwer
                    // picks the path.
                    if (C_Siec.PobierzSiec().czy_serwer)
                    {
                        C_Siec.PobierzSiec().serwer.ZamknijSerwer();
                    }
                    else
                    {
                        C_Siec.PobierzSiec().klient.WyjdzZSerwera();
                    }
                    break;
                case 8:
                    // Toggles the gate first and reads brama.blokada afterwards, so the controls
                    // follow the new state: locked shows UNLOCK, enables and resets START and
                    // disables the map list; unlocked reverses all three.
                    C_Siec.PobierzSiec().serwer.ZablokujOdblokujBrame();
                    if (C_Siec.PobierzSiec().serwer.brama.blokada) {
						((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("blokada")).napis = "UNLOCK";
						((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("start")).enabled = true;
						((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("start")).Reset();
						((C_Mapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("mapy")).enabled = false;
					} else {
						((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("blokada")).napis = "LOCK";
						((C_ButtonS)Game1.PobierzGame().menu.Ekran("server").Kontrolka("start")).enabled = false;
						((C_Mapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("mapy")).enabled = true;
					}
                    break;
                case 9:
                    // Reached from the server_error timer.
                    game.menu.ZmienEkran("net");
                    break;
            }
        }
        //--------------------
    }
}
