using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.Security;
using System.Threading;

namespace DC2
{
    /// <summary>
    /// Client side of the lobby and match link: commands are queued by WyslijRozkaz and flushed
    /// together by Obsluga every few ticks as one "^"-separated batch.
    /// </summary>
    class C_Klient
    {

        /// <summary>
        /// Pending commands, each already prefixed with this client's slot index; shared across
        /// threads, so every access goes through lock on this list.
        /// </summary>
        List<string> rozkazy_do_wyslania;
        
        
        C_Wezel wezel;
        
        public int moj_indeks;
        /// <summary>
        /// Ticks left until the next batch send; reset to 12 after each flush.
        /// </summary>
        public int interwal;

        /// <summary>
        /// Remaining map-sync steps; -1 means no sync is running, 0 means it just finished.
        /// </summary>
        public int przewijanie;
        public int przewijanie_max;

        /// <summary>
        /// Set after every flush and blocks the next one, so only one batch is sent until something
        /// outside this class clears it again.
        /// </summary>
        public bool czekaj;


        /// <summary>
        /// Set before LEAVE is queued so the expected socket drop is not reported as a lost
        /// connection.
        /// </summary>
        bool wychodze;

        /// <summary>
        /// inicjalizuje pola
        /// </summary>
        public C_Klient()
        {
            przewijanie = -1;
            przewijanie_max = 100;

            rozkazy_do_wyslania = new List<string>();
            wezel = new C_Wezel();
        }



        /// <summary>
        /// jeśli wartość pola przewijanie jest różna od -1, obsługuje wykonaną przez tego klienta część pracy przy synchronizacji jego mapy z serwerem
        /// </summary>
        public void ObslugaPrzewijania()
        {
            int procent = 0;

            // Each call advances sync by one step; with przewijanie_max 100 a full sync takes 100
            // calls.
            if (przewijanie != -1)
            {
                // Completion is checked before the decrement, so the end message goes out one call
                // after the counter reaches 0.
                if (przewijanie == 0)
                {
                    WyslijKoniecSynchronizacji();
                    Game1.PobierzGame().menu.ZmienEkran("server", false);
                    // Back to -1 so the end message and screen change happen only once.
                    przewijanie = -1;
                }

                if (przewijanie > 0)
                {
                    przewijanie--;

                    // Example: max 100, przewijanie 75 after decrement gives (100-75)*100/100 =
                    // 25%. Dividing by przewijanie_max would fail if it were 0.
                    procent = ((przewijanie_max - przewijanie) * 100) / przewijanie_max;

                    ((C_Label)Game1.PobierzGame().menu.Ekran("server_temp").Kontrolka("procent")).napis = procent.ToString() + "%";

                    // Progress is sent only on every 20th step to keep traffic low; the 100% step
                    // is sent here too, since 0 % 20 == 0.
                    if (przewijanie % 20 == 0)
                    {
                        WyslijProcentSynchronizacji(procent);
                    }
                }
            }
        }

        /// <summary>
        /// nawiazuje polaczenie z serwerem
        /// </summary>
        /// <param name="adres_serwera">adres serwera, z ktorym klient ma sie polaczyc</param>
        public bool PodlaczDoSerwera(string adres_serwera)
        {
            // Port 8888 is fixed; the host side must listen on the same port.
            if (wezel.Polacz(adres_serwera, 8888) == true)
            {
                // Commands left over from a previous session must not reach the new host.
                rozkazy_do_wyslania.Clear();

                // -1 until the host assigns a slot; commands queued before that carry "-1#".
                moj_indeks = -1;

                wezel.Uruchom();

                interwal = 12;
                przewijanie = -1;

                czekaj = false;
                wychodze = false;

                return true;
            }
            

            return false;
        }

        /// <summary>
        /// wysyla wiadomosc na czacie
        /// </summary>
        /// <param name="tekst">tekst wiadomosci</param>
        public void WyslijChat(string tekst)
        {
            WyslijRozkaz("MENU#CHAT#" + WyrzucNiedozwoloneZnaki(tekst) + "#");
        }

        /// <summary>
        /// wysyla pisana wiadomosc na panelu glownym
        /// </summary>
        public void WyslijPanelChat(string tekst)
        {
            WyslijRozkaz("GAME#CHAT#" + WyrzucNiedozwoloneZnaki(tekst) + "#");
        }

        /// <summary>
        /// wysyla wiadomosc powitalna(nick klienta)
        /// </summary>
        public void WyslijPowitanie()
        {
            string nick = WyrzucNiedozwoloneZnaki( ((C_TextBox)Game1.PobierzGame().menu.Ekran("net").Kontrolka("nick")).napis );

            ((C_Slot)Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + moj_indeks.ToString())).Odblokuj();

            // Blocks the calling thread for one second before the greeting is queued.
            Thread.Sleep(1000);

            WyslijRozkaz("CORE#WIT#" + nick + "#");
        }

        /// <summary>
        /// wysyla informacje o postepie synchronizacji mapy
        /// </summary>
        /// <param name="procent">procent synchronizacji</param>
        public void WyslijProcentSynchronizacji(int procent)
        {
            WyslijRozkaz("MENU#SYNCH#" + procent.ToString() + "#");
        }

        /// <summary>
        /// wysyla informacje o zakonczeniu synchronizacji mapy
        /// </summary>
        public void WyslijKoniecSynchronizacji()
        {
            WyslijRozkaz("MENU#SYNCHEND#");
        }


        /// <summary>
        /// powiadamia o tym ze zmieniasz kolor
        /// </summary>
        /// <param name="indeks_i_kierunek">id slotu i kierunek zmiany w pojedynczej liczbie</param>
        public void WyslijKolor(int indeks_i_kierunek = 1)
        {
            // Slot and direction are packed as slot*10 + direction, e.g. 23 gives slot 2,
            // direction 3; the direction must be a single digit 0-9.
            int indeks = indeks_i_kierunek / 10;
            int kierunek = indeks_i_kierunek - (indeks * 10);

            WyslijRozkaz("MENU#KOLOR#" + indeks.ToString() + "#" + kierunek.ToString() + "#");
        }

        /// <summary>
        /// powiadamia o tym ze zmieniasz flage
        /// </summary>
        /// <param name="indeks_i_kierunek">id slotu i kierunek zmiany w pojedynczej liczbie</param>
        public void WyslijFlage(int indeks_i_kierunek = 1)
        {
            int indeks = indeks_i_kierunek / 10;
            int kierunek = indeks_i_kierunek - (indeks * 10);

            WyslijRozkaz("MENU#FLAGA#" + indeks.ToString() + "#" + kierunek.ToString() + "#");
        }

        /// <summary>
        /// powiadamia o tym ze zmieniasz miejsce startowe
        /// </summary>
        /// <param name="indeks_i_kierunek">id slotu i kierunek zmiany w pojedynczej liczbie</param>
        public void WyslijStartowisko(int indeks_i_kierunek = 1)
        {
            int indeks = indeks_i_kierunek / 10;
            int kierunek = indeks_i_kierunek - (indeks * 10);

            WyslijRozkaz("MENU#LOCATION#" + indeks.ToString() + "#" + kierunek.ToString() + "#");
        }

        /// <summary>
        /// powiadamia o tym ze jestes gotow
        /// </summary>
        /// <param name="indeks">id slotu</param>
        public void WyslijReady(int indeks)
        {
            WyslijRozkaz("MENU#READY#" + indeks.ToString() + "#");
        }

        /// <summary>
        /// powiadamia o tym ze kopniesz gracza ze slotu
        /// </summary>
        /// <param name="indeks">id slotu</param>
        public void WyslijKick(int indeks)
        {
            WyslijRozkaz("MENU#KICK#" + indeks.ToString() + "#");
        }

        /// <summary>
        /// powiadamia grupę którą rozgrywkę/mapę zaznaczyłeś w zakładce rozgrywki sieciowej
        /// </summary>
        /// <param name="indeks">numer eksploracji w tablicy zawierającej wszystkie eksploracje(w tym zablokowane)</param>
        public void WyslijZaznaczMape(int indeks)
        {
            WyslijRozkaz("MENU#MAPASELECT#" + indeks.ToString() + "#");
        }

       
        /// <summary>
        /// powiadamia o wyjściu z serwera
        /// </summary>
        public void WyslijWychodze()
        {
            // Must be set before queueing so SprawdzPolaczenie ignores the coming disconnect.
            wychodze = true;
            WyslijRozkaz("CORE#LEAVE#");
        }

        /// <summary>
        /// powiadamia o uruchomieniu gry
        /// </summary>
        public void WyslijStart()
        {
            WyslijRozkaz("CORE#START#");
        }

        /// <summary>
        /// wysyla rozkaz w celu wymiany listy liczb losowych
        /// </summary>
        public void WyslijLosowe()
        {
            string los = "";

            // Sends the first 1000 entries of the shared random table, each followed by "#", so
            // peers can use the same values; the table must hold at least 1000 entries.
            for (int i = 0; i < 1000; i++)
            {
                los = los + C_Los.PobierzLos().tablica[i].ToString() + "#";
            }

            WyslijRozkaz("CORE#RANDOM#" + los);
        }



        /// <summary>
        /// dodaje rozkaz do listy rozkazów do wysłania
        /// </summary>
        /// <param name="tresc">rozkaz wraz z niezbędnymi danymi</param>
        public void WyslijRozkaz(string tresc)
        {
            // Also guards the console entry so queue order and log order match.
            lock (rozkazy_do_wyslania)
            {
                rozkazy_do_wyslania.Add(moj_indeks.ToString() + "#" + tresc);
                C_Konsola.PobierzKonsole().DodajWpis(moj_indeks.ToString() + "#" + tresc);
            }
        }



        /// <summary>
        /// metoda aktualizujaca
        /// </summary>
        public void Obsluga()
        {
            if (interwal > 0)
            {
                interwal--;
            }

            // A send happens only when the interval has elapsed and no earlier batch is still
            // waiting.
            if (interwal == 0 && czekaj == false)
            {
                WyslijRozkazy();
                interwal = 12;

                czekaj = true;
            }

            

            ObslugaPrzewijania();

            SprawdzPolaczenie();
        }


        /// <summary>
        /// sprawdza czy klient dalej jest polaczony z serwerem
        /// </summary>
        void SprawdzPolaczenie()
        {
            // Checked every tick; a drop only counts as lost when the player did not leave on
            // purpose.
            if (wychodze == false && wezel.soket.Connected == false)
            {
                C_Siec.PobierzSiec().UtrataPolaczenia();
            }
        }


        /// <summary>
        /// wysyla liste rozkazow
        /// </summary>
        void WyslijRozkazy()
        {
            string dane = "";

            lock (rozkazy_do_wyslania)
            {
                if (rozkazy_do_wyslania.Count > 0)
                {
                    for (int i = 0; i < rozkazy_do_wyslania.Count; i++)
                    {
                        // "^" ends each command, so no command may contain it; user text goes
                        // through WyrzucNiedozwoloneZnaki.
                        dane = dane + rozkazy_do_wyslania[i] + "^";
                    }

                    rozkazy_do_wyslania.Clear();
                }
                else
                {
                    // An empty queue still sends a NOPE command so the host receives a batch on
                    // every interval.
                    dane = moj_indeks.ToString() + "#NOPE#NOPE#^";
                }
            }

            wezel.Wyslij(dane);
        }

        /// <summary>
        /// informuje o wyjsciu z serwera
        /// </summary>
        public void WyjdzZSerwera()
        {
            WyslijWychodze();
        }


        /// <summary>
        /// zamyka połączenie 
        /// </summary>
        public void ZamknijKlienta()
        {
            wezel.Zamknij();
        }

        /// <summary>
        /// wyrzuca znaki wykorzystywane w systemie komunikacji
        /// </summary>
        public string WyrzucNiedozwoloneZnaki(string dane)
        {
            string tekst = dane;

            // Removes the protocol separators "#", "^", "%" and "~" so user text cannot split or
            // forge fields; an empty string stays empty.
            tekst = tekst.Replace("#", "");
            tekst = tekst.Replace("^", "");
            tekst = tekst.Replace("%", "");
            tekst = tekst.Replace("~", "");

            return tekst;
        }
    }
}
