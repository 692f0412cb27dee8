/*
 * Manages one end of a TCP link that numbers outgoing text messages and delivers incoming ones in
 * order to the network layer, acting either as the host's node for a connected player or as a
 * client. Wyslij only queues a message under the next number. A send thread writes queued packets
 * in order of aktualny_pakiet. A receive thread parses packets of the form "number%body%~", passes
 * on the one whose number matches oczekiwany, and sends a COF resend request when a later number
 * arrives. Packets numbered -1 are control messages and are acted on at once. Both threads run
 * while stan is 2. Polacz or the socket constructor set that state, Uruchom starts the threads,
 * and Zamknij sets stan to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DC2
{
    public class C_Wezel
    {
        public Socket soket;
        /// <summary>
        /// The number this node reports to the interpreters and in its UST message. A client starts
        /// at -1 until a UST control packet sets it.
        /// </summary>
        private int indeks;
        private List<string> odebrane = new List<string>();
        /// <summary>
        /// Outgoing packets keyed by their sequence number. Only Zamknij clears them; sent entries
        /// stay so that a COF rewind can send them again.
        /// </summary>
        private Dictionary<int, string> dowysylki = new Dictionary<int, string>();
        private Thread watek_odbierania;
        private Thread watek_wysylania;
        /// <summary>
        /// 0 means closed or failed, 2 means running, and 3 means a send failed after all retries.
        /// Both loops stop once stan is not 2.
        /// </summary>
        public int stan;
        /// <summary>
        /// The number of the next queued packet for the send thread to write. A COF rewind can move
        /// it backwards.
        /// </summary>
        private int aktualny_pakiet;
        /// <summary>
        /// The sequence number of the next data packet to accept from the peer.
        /// </summary>
        private int oczekiwany;
        /// <summary>
        /// The number the next call to Wyslij will assign. It also bounds both sending and COF
        /// rewinds.
        /// </summary>
        private int numerowanie;
        private bool serwerowy;

        public C_Wezel()
        {
            stan = 0;
        }
        /// <summary>
        /// Constructor for a node wrapping an already-accepted socket. stan is set to 2 before the
        /// UST message goes out, because WyslijDane does nothing in any other state. That message
        /// is sent synchronously on the calling thread, before Uruchom starts any threads.
        /// </summary>
        public C_Wezel(Socket nowy_soket, int numer,bool serwera)
        {
            soket = nowy_soket;
            indeks = numer;
            odebrane = new List<string>();
            dowysylki = new Dictionary<int, string>();
            aktualny_pakiet = 0;
            oczekiwany = 0;
            numerowanie = 0;
            stan = 2;
            serwerowy = serwera;
            WyslijSterowanie("ustawienia", 0);
        }
        /// <summary>
        /// Opens a client connection. IPAddress.Parse only accepts a numeric address. On any
        /// failure stan becomes 0, the socket is closed and false is returned. On success all
        /// counters start at zero and indeks is -1.
        /// </summary>
        public bool Polacz(string adres_serwera,int port_serwera)
        {
            try
            {
                soket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint polaczenie = new IPEndPoint(IPAddress.Parse(adres_serwera), port_serwera);
                soket.Connect(polaczenie);
                indeks = -1;
                odebrane = new List<string>();
                dowysylki = new Dictionary<int, string>();
                aktualny_pakiet = 0;
                oczekiwany = 0;
                numerowanie = 0;
                stan = 2;
                serwerowy = false;
                return true;
            }
            catch
            {
                stan = 0;
                if (soket != null) soket.Close();
                return false;
            }
        }
        /// <summary>
        /// Call this only after a successful Polacz or the socket constructor. Both loops are
        /// do-while, so they run one pass even if stan is no longer 2.
        /// </summary>
        public void Uruchom()
        {
            watek_odbierania = new Thread(Odbieranie);
            watek_wysylania = new Thread(Wysylanie);
            watek_odbierania.Start();
            watek_wysylania.Start();
        }
        public void Zamknij()
        {
            // Setting stan to 0 first makes both loops exit after their current pass. Closing the
            // socket then makes a blocked Receive throw, which ends the receive thread.
            stan = 0;
            odebrane.Clear();
            lock (dowysylki)
                dowysylki.Clear();
            System.Threading.Thread.Sleep(10);
            soket.Close();
            try
            {
                // Only the send thread is aborted, and any exception from the abort is ignored.
                watek_wysylania.Abort();
            }
            catch { }
        }
        /// <summary>
        /// Sends at most one queued packet per pass, with a 5 ms pause between passes, so output is
        /// capped at roughly 200 packets per second.
        /// </summary>
        private void Wysylanie()
        {
            string tmp = "";
          
            do
            {
                if (dowysylki.Count > 0)
                {
                    if (serwerowy)
                    {
                        if (numerowanie > aktualny_pakiet)
                        {
                            lock (dowysylki)
                            {
                                try
                                {
                                    tmp = dowysylki[aktualny_pakiet];
                                }
                                catch { }
                                // Counted under the lock, so a COF rewind that comes in while
                                // the packet is sent is not undone.
                                aktualny_pakiet++;
                            }
                            try
                            {
                                // WyslijDane already retries and sets stan to 3 on final failure.
                                // This catch only keeps the loop alive.
                                WyslijDane(tmp, 10);
                            }
                            catch { }
                        }
                    }
                    if (!serwerowy)
                    {
                        if (numerowanie > aktualny_pakiet)
                        {
                            lock (dowysylki)
                            {
                                try
                                {
                                    tmp = dowysylki[aktualny_pakiet];
                                }
                                catch { }
                                aktualny_pakiet++;
                            }
                            try
                            {
                                WyslijDane(tmp, 10);
                            }
                            catch { }
                        }
                    }
                }
                Thread.Sleep(5);
            } while (stan == 2);
        }
        /// <summary>
        /// Queues a message; an empty string is ignored. '%' and '~' are removed from the body
        /// before it is wrapped. For example, with numerowanie 4, "ab%c" becomes "4%abc%~".
        /// </summary>
        public void Wyslij(string dane)
        {
            try
            {
                if (dane != "")
                    try
                    {
                        lock (dowysylki)
                        {
                            dowysylki.Add(numerowanie, numerowanie + "%" + OczyscDane(dane) + "%" + "~");
                            numerowanie++;
                        }
                    }
                    catch { }
            }
            catch { }
        }
        /// <summary>
        /// Retries up to 10 more times with 10 ms between attempts, through recursion. If the last
        /// attempt fails, stan becomes 3, which stops both loops. Nothing is sent unless stan is 2.
        /// </summary>
        private void WyslijDane(string dane, int proba = 10)
        {
            if (stan != 2) return;
            try
            {
                soket.Send(Encoding.ASCII.GetBytes(dane));
            }
            catch
            {
                if (proba > 0)
                {
                    Thread.Sleep(10);
                    WyslijDane(dane, proba - 1);
                }
                else
                {
                    stan = 3;
                }
            }
        }
        private void Odbieranie()
        {
            byte[] bufor_odbioru = new byte[0];
            string dane = "";
            do
            {
                try
                {
                    // A packet is processed only if its closing '~' arrived within the same
                    // Receive; the text after the last '~' is dropped, and the unused zero bytes
                    // of the buffer land in that same last piece. Zero bytes mean the peer closed
                    // the link, so receiving ends; stan stays 2, so the host still drops a
                    // silent player after its wait (C_Serwer.RozlaczGraczy).
                    bufor_odbioru = new byte[soket.ReceiveBufferSize];
                    if (soket.Receive(bufor_odbioru) == 0) break;
                }
                catch
                {
                    // A receive error sets stan to 0, which skips parsing below and ends the loop.
                    stan = 0;
                }
                if (stan == 2)
                {
                    try
                    {
                        dane = Encoding.ASCII.GetString(bufor_odbioru);
                        // For example, "0%a%~1%b%~" followed by padding splits into "0%a%", "1%b%"
                        // and the padding. The loop bound skips that last piece.
                        string[] paczki = dane.Split('~');
                        for (int i = 0; i < paczki.Count() - 1; i++)
                        {
                            try
                            {
                                string[] pakiety = paczki[i].Split('%');
                                // "5%body%" splits into "5", "body" and "". Because Wyslij strips
                                // '%' from bodies, a packet built by Wyslij always yields exactly
                                // three parts.
                                if (pakiety.Count() == 3)
                                {
                                    // Control packets are handled whatever their position in the
                                    // stream and never advance oczekiwany.
                                    if (Convert.ToInt32(pakiety[0]) == -1)
                                    {
                                        //instrukcja sterująca
                                        ZastosujSterowanie(pakiety[1]);
                                    }
                                    else if (oczekiwany == Convert.ToInt32(pakiety[0]))
                                    {
                                        // The counter is advanced before the interpreter runs, so
                                        // a packet whose handling throws is still treated as
                                        // received.
                                        oczekiwany++;
                                        try
                                        {
                                            if (serwerowy)
                                            {
                                                C_Siec.PobierzSiec().InterpretatorSerwer(pakiety[1], indeks);
                                            }
                                        }
                                        catch { }
                                        try
                                        {
                                            if (!serwerowy)
                                            {
                                                // On the client side, the body is split on '^' into
                                                // separate commands before it is handed on.
                                                C_Siec.PobierzSiec().InterpretatorKlient(TablicujRozkazy(pakiety[1]), indeks);
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        //za dużo odebraliśmy, znaczy były gubione
                                        if (oczekiwany < Convert.ToInt32(pakiety[0]))
                                        {
                                            WyslijSterowanie("cofanie");
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                Thread.Sleep(5);
            } while (stan == 2);
        }
        private string[] TablicujRozkazy(string paczka_rozkazow)
        {
            string[] rozkazy = paczka_rozkazow.Split('^');
            return rozkazy;
        }
        /// <summary>
        /// Control packets use number -1 and '#'-separated fields, for example COF with oczekiwany
        /// 7 is "-1%COF#7#%~". They go straight to WyslijDane, bypassing the queue and numbering,
        /// so a rewind never sends them again.
        /// </summary>
        public void WyslijSterowanie(string rodzaj, int dana = 0)
        {
            if (rodzaj == "cofanie")
            {
                WyslijDane("-1" + "%" + "COF" + "#" + oczekiwany.ToString() + "#" + "%" + "~");
            }
            if (rodzaj == "ustawienia")
            {
                WyslijDane("-1" + "%" + "UST" + "#" + indeks.ToString() + "#" + "%" + "~");
            }
            if (rodzaj == "zamkniecie")
            {
                WyslijDane("-1" + "%" + "CLOSE" + "#" + "%" + "~");
            }
            if (rodzaj == "wychodze")
            {
                WyslijDane("-1" + "%" + "QUIT" + "#" + "%" + "~");
            }
            if (rodzaj == "wyszedl")
            {
                WyslijDane("-1" + "%" + "LEAVE" + "#" + dana.ToString() + "#" + "%" + "~");
            }
            if (rodzaj == "przewin")
            {
                WyslijDane("-1" + "%" + "PRZEWIN" + "#" + dana.ToString() + "#" + "%" + "~");
            }
        }
        private void ZastosujSterowanie(string dane)
        {
            try
            {
                // "COF#7#" splits into "COF", "7" and "". Tags without a value still leave the tag
                // in element 0.
                string[] rozkazy_przyj = dane.Split('#');
                if (rozkazy_przyj[0] == "COF")
                {
                    //powórz pakiety od podanego numeru
                    int numer_powtorki = Convert.ToInt32(rozkazy_przyj[1]);
                    lock (dowysylki)
                    {
                        // Rewinds only within 0..numerowanie. The send thread then writes again
                        // from that number, while any number outside the range is ignored.
                        if (numer_powtorki >= 0 && numer_powtorki <= numerowanie)
                            aktualny_pakiet = numer_powtorki;
                    }
                }
                if (rozkazy_przyj[0] == "UST")
                {
                    //serwer przydzielił mi numer, ustawiam mój numer na ten przydzielony od serwera
                    indeks = Convert.ToInt32(rozkazy_przyj[1]);
                    // Stores the assigned number on the network layer's client object and then
                    // sends its greeting, so the greeting carries the new number.
                    C_Siec.PobierzSiec().klient.moj_indeks = indeks;
                    C_Konsola.PobierzKonsole().DodajWpis("odebrano ustawienia" + dane);
                    C_Siec.PobierzSiec().klient.WyslijPowitanie();
                }
                if (rozkazy_przyj[0] == "CLOSE")
                {
                    //serwer mnie odłączył, I stop the game and disconnect
                    C_Siec.PobierzSiec().ZamknietoSerwer();
                }
                // Reports the departure to the host using this node's own indeks.
                if (rozkazy_przyj[0] == "QUIT")
                {
                    //klient mnie odłączył
                    C_Siec.PobierzSiec().serwer.WyjscieGracza(indeks);
                }
                if (rozkazy_przyj[0] == "PRZEWIN")
                {
                    // Sets both the current and the maximum value to the number received.
                    C_Siec.PobierzSiec().klient.przewijanie = Convert.ToInt32(rozkazy_przyj[1]);
                    C_Siec.PobierzSiec().klient.przewijanie_max = Convert.ToInt32(rozkazy_przyj[1]);
                }
                if (rozkazy_przyj[0] == "LOCK")
                {
                    C_Siec.PobierzSiec().SerwerZablokowany();
                }
                if (rozkazy_przyj[0] == "FULL")
                {
                    C_Siec.PobierzSiec().SerwerPelen();
                }
                if (rozkazy_przyj[0] == "ACCEPT")
                {
                    C_Siec.PobierzSiec().Wersja(rozkazy_przyj[1]);
                }
            }
            catch { }
        }
        /// <summary>
        /// Only the two packet delimiters are removed. '^' and '#' pass through unchanged.
        /// </summary>
        private string OczyscDane(string dane)
        {
            string tmp = dane;
            tmp = tmp.Replace("%", "");
            tmp = tmp.Replace("~", "");
            return tmp;
        }
    }
}
