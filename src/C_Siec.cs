/*
 * Connects the network client and server to the menu and the skirmish. A lazily created shared
 * instance owns one C_Serwer and one C_Klient, and the czy_klient and czy_serwer flags decide
 * which of them Obsluga pumps each frame. Incoming command batches reach InterpretatorKlient. It
 * splits each command on '#' into sender index, category, subcommand and arguments, then applies
 * it to the server lobby screen, the random table or the running skirmish. The other methods
 * handle disconnects, kicks and refused joins by closing the client, clearing the flags and
 * switching menu screens. Lobby controls are found by a name plus a player index, such as nick2 or
 * slot2.
 */
using System;
using System.Collections.Concurrent;

namespace DC2{
    class C_Siec
    {
        public C_Serwer serwer;
        public C_Klient klient;
        public bool czy_klient; //czy łączymy się jako klient
        public bool czy_serwer; //czy jesteśmy serwerem

        protected static C_Siec instance;
        /// <summary>
        /// Creates the instance on the first call. The constructor is public, so a C_Siec built
        /// directly is separate from this shared one.
        /// </summary>
        public static C_Siec PobierzSiec()
        {
            if (C_Siec.instance == null)
            {
                C_Siec.instance = new C_Siec();
            }
            return C_Siec.instance;
        }
        public C_Siec()
        {
            serwer = new C_Serwer();
            klient = new C_Klient();
        }

        /// <summary>
        /// Resetujemy ustawienia sieciowe, używane po zerwaniu połączenia, w celu wyłączenia klienta / serwera.
        /// para z tej funkcji znajduje się w każdej funkcji zrywającej połączenie, która wyrzuca nas do jakiegoś menu
        /// </summary>
        private void ResetujUstawienia()
        {
            czy_klient = false;
            czy_serwer = false;
        }

        /// <summary>
        /// Startujemy jako serwer, robimy sobie miejsce na 4 graczy i generujemy losowe dane na następujące po sobie otwarcia potyczki
        /// </summary>
        public void PostawSerwer()
        {
            // The server is started and flagged before C_Los.Generuj fills the random data. On
            // every WIT command, the host later calls klient.WyslijLosowe.
            serwer.UruchomSerwer();
            czy_serwer = true;
            C_Los.PobierzLos().Generuj();
        }

        public void ZamknietoSerwer()
        {
            // The index is read before ZamknijKlienta runs. Index 0 gets no join message on WIT
            // and here skips the error screen, going back to the net screen. Any other index sees
            // "server closed".
            int tmp_index = klient.moj_indeks;
            klient.ZamknijKlienta();
            ResetujUstawienia();
            if (tmp_index != 0)
            {
                Game1.PobierzGame().menu.ZmienEkran("server_error", true);
                ((C_Label)Game1.PobierzGame().menu.Ekran("server_error").Kontrolka("blad")).napis = "server closed";
            }
            else
            {
                Game1.PobierzGame().menu.ZmienEkran("net", true);
            }
        }

        /// <summary>
        /// Reagujemy na utracenie połączenia z serwerem
        /// </summary>
        public void UtrataPolaczenia()
        {
            // Every lost connection goes to the error screen with the same message.
            klient.ZamknijKlienta();
            // ResetujUstawienia clears both flags, so Obsluga stops calling klient.Obsluga and
            // serwer.Obsluga.
            ResetujUstawienia();
            Game1.PobierzGame().menu.ZmienEkran("server_error", true);
            ((C_Label)Game1.PobierzGame().menu.Ekran("server_error").Kontrolka("blad")).napis = "connection lost";
        }

        /// <summary>
        /// Wyświetlamy temporalny ekran po wejściu na serwer (!czy_klient), komunikujemy że serwer jest pełny / że zła wersja / że gracz jest zablokowany.
        /// </summary>
        public void SerwerPelen()
        {
            ((C_Label)Game1.PobierzGame().menu.Ekran("server_temp").Kontrolka("blad")).napis = "Server full";
            // Blocks the calling thread for two seconds while the message sits on the server_temp
            // label. It then clears the label for the screen's next use, returns to the net screen
            // and closes the client.
            System.Threading.Thread.Sleep(2000);
            ((C_Label)Game1.PobierzGame().menu.Ekran("server_temp").Kontrolka("blad")).napis = "";
            Game1.PobierzGame().menu.ZmienEkran("net", true);
            klient.ZamknijKlienta();
        }
        public void Wersja(string wersja_servera)
        {
            // Acts only when the local settings' version string differs from the server's. A
            // matching version leaves the connection untouched.
            if (Game1.PobierzGame().ustawienia.wersja != wersja_servera)
            {
                ((C_Label)Game1.PobierzGame().menu.Ekran("server_temp").Kontrolka("blad")).napis = "Wrong version";
                System.Threading.Thread.Sleep(2000);
                ((C_Label)Game1.PobierzGame().menu.Ekran("server_temp").Kontrolka("blad")).napis = "";
                Game1.PobierzGame().menu.ZmienEkran("net", true);
                klient.ZamknijKlienta();
            }
        }
        public void SerwerZablokowany()
        {
            ((C_Label)Game1.PobierzGame().menu.Ekran("server_temp").Kontrolka("blad")).napis = "Serwer zablokowany";
            // Uses the same two-second pattern as SerwerPelen, with a blocked-server message.
            System.Threading.Thread.Sleep(2000);
            ((C_Label)Game1.PobierzGame().menu.Ekran("server_temp").Kontrolka("blad")).napis = "";
            Game1.PobierzGame().menu.ZmienEkran("net", true);
            klient.ZamknijKlienta();
        }


        /// <summary>
        /// Informacja o wyjściu gracza. Jak wyszedłeś ty to wracasz do ekranu logowania, jak indeks jest inny to usuwamy jego slota i probojem wynieść informację na serwer
        /// </summary>
        /// <param name="indeks"></param>
        public void WyszedlGracz(int indeks)
        {
            // For our own index, the client is closed only while klient.przewijanie is -1;
            // otherwise nothing happens. For another index, a chat line built from that player's
            // nick label is posted before the slot is hidden and reset.
            if (klient.moj_indeks == indeks)
            {
                if (klient.przewijanie == -1)
                {
                    klient.ZamknijKlienta();
                    ResetujUstawienia();
                    Game1.PobierzGame().menu.ZmienEkran("net", true);      
                }
            }
            else
            {
                ((C_ChatBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("chat")).DodajWpis(">>Player " + ((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + indeks)).napis + " left game", -1);
                
                ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + indeks)).Ukryj();
                ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + indeks)).Reset();
                // Only the host forwards the departure, through serwer.WyjscieGracza, after a
                // blocking one-second pause.
                if (czy_serwer)
                {
                    System.Threading.Thread.Sleep(1000);
                    serwer.WyjscieGracza(indeks);
                }
            }
        }

        /// <summary>
        /// To samo co powyżej, ale gracz został wyrzucony przez serwer
        /// </summary>
        /// <param name="indeks"></param>
        public void WyrzuconyGracz(int indeks)
        {
            if (klient.moj_indeks == indeks)
            {
                if (klient.przewijanie == -1)
                {
                    klient.ZamknijKlienta();
                    ResetujUstawienia();
                    Game1.PobierzGame().menu.ZmienEkran("net", true);
                }
            }
            else
            {

                ((C_ChatBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("chat")).DodajWpis(">>Player " + ((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + indeks)).napis + " was kicked out by host", -1);
                ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + indeks)).Ukryj();
                ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + indeks)).Reset();
                if (czy_serwer)
                {
                    System.Threading.Thread.Sleep(1000);
                    serwer.WyjscieGracza(indeks);
                }
            }            
        }

        /// <summary>
        /// Only updates the lobby. It makes no own-index check and forwards nothing to the server.
        /// </summary>
        public void RozlaczonoGracza(int indeks)
        {
            ((C_ChatBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("chat")).DodajWpis(">>Player " + ((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + indeks)).napis + " disconnect", -1);
            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + indeks)).Ukryj();
            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + indeks)).Reset();
        }



        public bool PodlaczDoServera(string adres_serwera)
        {
            // The flag is set before the connection attempt and stays set whatever the attempt
            // returns.
            czy_klient = true;
            return klient.PodlaczDoSerwera(adres_serwera);
        }
        public void InterpretatorSerwer(string rozkazy, int indeks)
        {
            // On the server side, the received text and the sender's index go straight to
            // serwer.OdbierzRozkazy.
            serwer.OdbierzRozkazy(rozkazy, indeks);
        }
        public void InterpretatorKlient(string[] tablica_rozkazow, int indeks) //typy  rozkazów:
        {                                                                      //core - główne funkcje komunikacyjne
                                                                               //menu - wszelkie zmiany w menu
                                                                               //game - rozkazy w trakcie potyczki

            if (Game1.PobierzGame().stan_gry == E_StanGry.Potyczka)
            {
                // During a skirmish, the batch is bracketed by PrzewinPotyczke here and
                // AktywujPotyczke after the loop.
                C_Potyczka.PobierzPotyczke().PrzewinPotyczke();
            }


            foreach (string rozkaz in tablica_rozkazow)
            {
                // Each command has its own try block, so a malformed one is logged as bledny
                // rozkaz and the rest of the batch still runs. A string with no '#' fails at index
                // 1, and so does a non-numeric field passed to Convert.ToInt32.
                try
                {
                    // Empty entries are skipped without logging.
                    if (rozkaz != "")
                    {
                        // The fields are [0] sender index, [1] category, [2] subcommand and [3]
                        // onward arguments. For example, 2#MENU#KOLOR#2#5 calls Przewin(5) on the
                        // control kolory2.
                        string[] rozkaz_ramka = rozkaz.Split('#');
                        // NOPE commands stay out of the console log and match none of the category
                        // checks below.
                        if (rozkaz_ramka[1] != "NOPE") C_Konsola.PobierzKonsole().DodajWpis("ODEBRANO: " + rozkaz);
                        if (rozkaz_ramka[1] == "CORE")
                        {
                            if (rozkaz_ramka[2] == "WIT")
                            {
                                ((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + rozkaz_ramka[0])).napis = rozkaz_ramka[3];
                                if (rozkaz_ramka[0] != "0") ((C_ChatBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("chat")).DodajWpis(">>Player " + ((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + rozkaz_ramka[0])).napis + " join game", -1);
                                ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + rozkaz_ramka[0])).Pokaz();
                                ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + rozkaz_ramka[0])).Reset();
                                // The host answers every join, its own index 0 included, with
                                // klient.WyslijLosowe.
                                if(czy_serwer) klient.WyslijLosowe();
                            }
                            if (rozkaz_ramka[2] == "DISC")
                            {
                                // DISC takes the affected player from field 3, whereas LEAVE uses
                                // the sender in field 0.
                                RozlaczonoGracza(Convert.ToInt32(rozkaz_ramka[3]));
                            }
                            if (rozkaz_ramka[2] == "LEAVE")
                            {
                                WyszedlGracz(Convert.ToInt32(rozkaz_ramka[0]));
                            }
                            if (rozkaz_ramka[2] == "START")
                            {
                                Game1.PobierzGame().wystartuj_potyczke = true;
                            }
                            if (rozkaz_ramka[2] == "RANDOM")
                            {
                                C_Los.PobierzLos().Utworz();
                                // Expects 1000 values in fields 3 to 1002. With fewer fields, the
                                // loop throws and leaves the freshly created table partly filled.
                                for (int i = 0; i < 1000; i++)
                                {
                                    C_Los.PobierzLos().tablica[i] = Convert.ToInt32(rozkaz_ramka[i + 3]);
                                }
                            }
                        }
                        if (rozkaz_ramka[1] == "MENU")
                        {
                            if (rozkaz_ramka[2] == "CHAT")
                            {
                                ((C_ChatBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("chat")).DodajWpis(((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + rozkaz_ramka[0])).napis + ": " + rozkaz_ramka[3], ((C_Kolory)Game1.PobierzGame().menu.Ekran("server").Kontrolka("kolory" + rozkaz_ramka[0])).kolor);
                            }
                            // For KOLOR, FLAGA and LOCATION, field 3 names the player whose
                            // control changes and field 4 is the value passed to Przewin. So the
                            // affected player is not taken from the sender field.
                            if (rozkaz_ramka[2] == "KOLOR")
                            {
                                ((C_Kolory)Game1.PobierzGame().menu.Ekran("server").Kontrolka("kolory" + rozkaz_ramka[3])).Przewin(Convert.ToInt32(rozkaz_ramka[4]));
                            }
                            if (rozkaz_ramka[2] == "FLAGA")
                            {
                                ((C_Flagi)Game1.PobierzGame().menu.Ekran("server").Kontrolka("flagi" + rozkaz_ramka[3])).Przewin(Convert.ToInt32(rozkaz_ramka[4]));
                            }
                            if (rozkaz_ramka[2] == "LOCATION")
                            {
                                ((C_Location)Game1.PobierzGame().menu.Ekran("server").Kontrolka("startowisko" + rozkaz_ramka[3])).Przewin(Convert.ToInt32(rozkaz_ramka[4]));
                            }
                            // READY toggles the check box rather than setting it, so a repeated
                            // READY flips it back.
                            if (rozkaz_ramka[2] == "READY")
                            {
                                ((C_CheckBox)Game1.PobierzGame().menu.Ekran("server").Kontrolka("check" + rozkaz_ramka[3])).ZaznaczOdznacz();
                            }
                            if (rozkaz_ramka[2] == "KICK")
                            {
                                WyrzuconyGracz(Convert.ToInt32(rozkaz_ramka[3]));
                            }
                            if (rozkaz_ramka[2] == "MAPASELECT")
                            {
                                ((C_Mapy)Game1.PobierzGame().menu.Ekran("server").Kontrolka("mapy")).Zaznacz_mape(Convert.ToInt32(rozkaz_ramka[3]));
                            }
                            // SYNCH shows the sender's percentage in its procent label, and
                            // SYNCHEND hides that label.
                            if(rozkaz_ramka[2] == "SYNCH")
                            {
                                ((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("procent" + rozkaz_ramka[0])).napis = rozkaz_ramka[3] +"%";
                            }
                            if (rozkaz_ramka[2] == "SYNCHEND")
                            {
                                ((C_Label)Game1.PobierzGame().menu.Ekran("server").Kontrolka("procent" + rozkaz_ramka[0])).ukryta = true;
                            }
                        }
                        if (rozkaz_ramka[1] == "GAME")
                        {
                            if (rozkaz_ramka[2] == "CHAT")
                            {
                                ((C_ChatPanel)Game1.PobierzGame().menu.Ekran("potyczka").Kontrolka("chatpanel")).DodajWpis(C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(rozkaz_ramka[0])].nick + ": " + rozkaz_ramka[3], C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(rozkaz_ramka[0])].kolor);
                            }
                            // Every GAME command, CHAT included, is also passed as the whole raw
                            // string to the skirmish command handler.
                            C_Potyczka.PobierzPotyczke().obslugarozkazow.InterpretujRozkaz(rozkaz);
                        }
                            
                    }   
                }
                catch
                {
                    C_Konsola.PobierzKonsole().DodajWpis("bledny rozkaz" + rozkaz);
                }
            }
            // Runs after every batch whatever the game state, and then klient.czekaj is cleared.
            C_Potyczka.PobierzPotyczke().AktywujPotyczke();            
            klient.czekaj = false;

        }
        public void Obsluga()
        {
            // The two flags are independent, so both the client and the server are pumped when
            // both are set.
            if(czy_klient) klient.Obsluga();
            if(czy_serwer) serwer.Obsluga();
        }
    }
}
