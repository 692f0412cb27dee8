/*
 * Runs the host side of an order relay for up to eight network nodes, each in a fixed slot. Every
 * Obsluga call tries to merge the pending server orders with one order string from each node whose
 * stan is 2. It stores the merged packet in paczki_rozkazow and sends it to those nodes; until
 * every such node has reported, nothing goes out. A node joining a free slot is first sent the
 * whole packet history. When 1200 calls pass without a broadcast, still-silent nodes are closed
 * and their leaving is added to the next packet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace DC2
{
    class C_Serwer
    {
        public List<string> paczki_rozkazow;
        public string[] rozkazy_odebrane;

        public C_Brama brama;

        C_Wezel[] wezly;
        /// <summary>
        /// Counts down once per Obsluga call and is reset to 1200 on each successful broadcast.
        /// </summary>
        int proby_wyslania;
        string rozkazy_od_serwera;

        public C_Serwer()
        {
            brama = new C_Brama();
            wezly = new C_Wezel[8];
            paczki_rozkazow = new List<string>();
            rozkazy_odebrane = new string[8];
            for (int i = 0; i < 8; i++)
            {
                wezly[i] = new C_Wezel();
                rozkazy_odebrane[i] = "";
            }
        }

        public bool UruchomSerwer()
        {
            for (int i = 0; i < 8; i++)
                rozkazy_odebrane[i] = "";

            paczki_rozkazow.Clear();

            proby_wyslania = 1200;
            rozkazy_od_serwera = "";

            return brama.Uruchom();
        }

        public void ZablokujOdblokujBrame()
        {
            brama.blokada = !brama.blokada;
        }

        public bool ZalczWezel(Socket soket)
        {
            // Takes the first slot whose stan is 0; with all eight taken it returns false without
            // touching the socket.
            for (int i = 0; i < 8; i++)
                if (wezly[i].stan == 0)
                {
                    // Under the broadcast's lock, so a round goes to the new node either in the
                    // replay or after it, once; orders left by the slot's last player are dropped.
                    lock (paczki_rozkazow)
                    {
                        rozkazy_odebrane[i] = "";
                        wezly[i] = new C_Wezel(soket, i, true);
                        wezly[i].Uruchom();
                        TransferAktualnegoStanu(i);
                    }
                    C_Konsola.PobierzKonsole().DodajWpis("przydzielono slot: " + i);
                    return true;
                }
            return false;
        }

        void TransferAktualnegoStanu(int indeks)
        {
            lock (paczki_rozkazow)
            {
                // Held under the same lock as the append and send in RozgloscRozkazy, so no packet
                // can be added or sent partway through the replay.
                wezly[indeks].WyslijSterowanie("przewin", paczki_rozkazow.Count);
                // The control message carries the packet count ahead of the packets themselves.
                for (int i = 0; i < paczki_rozkazow.Count; i++)
                    wezly[indeks].Wyslij(paczki_rozkazow[i]);
                C_Konsola.PobierzKonsole().DodajWpis("przewijanie do: " + paczki_rozkazow.Count);
            }
        }

        public void OdbierzRozkazy(string rozkazy, int indeks)
        {
            lock (rozkazy_odebrane)
                rozkazy_odebrane[indeks] = rozkazy;
        }

        public void Obsluga()
        {
            if (proby_wyslania > 0)
                proby_wyslania--;

            // Once the countdown hits 0 it stays there, so RozlaczGraczy runs on every call until
            // a broadcast succeeds.
            if (ProbaRozgloszenia())
                proby_wyslania = 1200;
            else
                if (proby_wyslania == 0)
                    RozlaczGraczy();
        }

        void RozlaczGraczy()
        {
            for (int i = 0; i < 8; i++)
                if (rozkazy_odebrane[i] == "" && wezly[i].stan == 2)
                {
                    RozlaczGracza(i);
                    C_Konsola.PobierzKonsole().DodajWpis("Rozlaczono gracza: " + i);
                }
        }

        void RozlaczGracza(int indeks)
        {
            wezly[indeks].Zamknij();       
            // The notice joins rozkazy_od_serwera, so it goes out at the start of the next
            // broadcast packet, ahead of node orders.
            rozkazy_od_serwera += "-1#CORE#DISC#" + indeks + "#^";
        }

        bool ProbaRozgloszenia()
        {
            try
            {
                // One stan-2 slot with an empty entry is enough to hold back the broadcast.
                for (int i = 0; i < 8; i++)
                    if (wezly[i].stan == 2 && rozkazy_odebrane[i] == "")
                        return false;
                RozgloscRozkazy();
                return true;
            }
            catch
            {
                C_Konsola.PobierzKonsole().DodajWpis("bledna ProbaRozgloszenia");
                return false;
            }
        }

        void RozgloscRozkazy()
        {
            string paczka_do_wyslania;
            lock (rozkazy_od_serwera)
            {
                paczka_do_wyslania = rozkazy_od_serwera;
                rozkazy_od_serwera = "";
            }            

            try
            {
                // Orders are appended after the server's own in slot order 0 to 7. Each used entry
                // is cleared so the next round waits for fresh ones.
                for (int i = 0; i < 8; i++)
                    if (wezly[i].stan == 2)
                    {
                        paczka_do_wyslania += rozkazy_odebrane[i];
                        rozkazy_odebrane[i] = "";
                    }
            }
            catch { C_Konsola.PobierzKonsole().DodajWpis("bledne RozgloscRozkazy1"); }
            try
            {
                lock (paczki_rozkazow)
                {
                    // Every broadcast packet is kept, so the history grows by one per round and is
                    // cleared only by UruchomSerwer.
                    paczki_rozkazow.Add(paczka_do_wyslania);
                    for (int i = 0; i < 8; i++)
                        if (wezly[i].stan == 2)
                            wezly[i].Wyslij(paczka_do_wyslania);
                }
            }
            catch { C_Konsola.PobierzKonsole().DodajWpis("bledne RozgloscRozkazy2"); }
        }

        public void WyjscieGracza(int indeks)
        {
            wezly[indeks].Zamknij();
        }

        public void ZamknijSerwer()
        {
            brama.Zakoncz();
            for (int i = 0; i < 8; i++)
                if (wezly[i].stan == 2)
                    wezly[i].WyslijSterowanie("zamkniecie", 0);
            // Closing runs a second after the zamkniecie notice goes to the stan-2 nodes; every
            // slot not at stan 0 is then closed.
            Thread.Sleep(1000);
            for (int i = 0; i < 8; i++)
                if (wezly[i].stan != 0)
                    wezly[i].Zamknij();
        }


    }
}
