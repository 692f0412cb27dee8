using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DC2 {
    /// <summary>
    /// Listening gate: accepts connections on TCP port 8888 and answers each with a status message.
    /// </summary>
    public class C_Brama {
        private Socket soket;
        private Thread watek_obslugi;
        private bool dziala;
        public bool blokada;


        public C_Brama() {
            soket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            dziala = false;
            blokada = false;
        }


        //włączenie bramy połączeniowej
        public bool Uruchom() {
            try {
                // A fresh socket each start, since Zakoncz closes the old one and a closed socket
                // cannot listen again.
                soket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Binds all local IPv4 addresses on port 8888 before returning, so the host's own
                // client, which connects right after, finds the gate listening.
                soket.Bind(new IPEndPoint(0, 8888));
                soket.Listen(100);
                watek_obslugi = new Thread(ObslugaBramy);
                dziala = true;
                blokada = false;
                watek_obslugi.Start();
                return true;
            }
            catch {
                watek_obslugi = null;
                dziala = false;
                return false;
            }
        }

        // zatrzymanie do celów tymczasowych
        public void Zakoncz() {
            try {
                // Clearing dziala first and pausing 20 ms lets the loop see the flag; closing the
                // socket then ends a blocking Accept.
                dziala = false;
                Thread.Sleep(20);
                soket.Close();
                watek_obslugi.Abort();
            }
            catch {

            }
        }

        //główny kod obsługi bramy sieciowej
        private void ObslugaBramy() {
            Socket nowe_polaczenie = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            do {
                soket.Listen(100);
                try {
                    // A failed Accept is swallowed and the loop waits for the next connection,
                    // unless Zakoncz closed the gate: Thread.Abort does not stop this thread on
                    // .NET, so it leaves here.
                    nowe_polaczenie = soket.Accept();
                } catch { if (!dziala) break; continue; }
                

                //jezeli brama nie zablokowana na stałe (runda w toku)
                if (blokada == false) {

                    // jeżeli serwer zamkniety na nowe połaczenia (wszystkie miejsca zajete)
                    if (C_Siec.PobierzSiec().serwer.ZalczWezel(nowe_polaczenie) == false) {
                        // Replies are "%"-separated fields ending in "%~"; -1 marks a message from
                        // the gate, not a player.
                        nowe_polaczenie.Send(Encoding.ASCII.GetBytes("-1%FULL#%~"));
                        nowe_polaczenie.Close();
                    } 
                    else {
                        nowe_polaczenie.Send(Encoding.ASCII.GetBytes("-1%ACCEPT#" + Game1.PobierzGame().ustawienia.wersja + "#%~"));
                    }
                } 
                else {
                    //zakończ połaczenie - zablokowany serwer zajęty bitwą
                    nowe_polaczenie.Send(Encoding.ASCII.GetBytes("-1%LOCK#%~"));
                    nowe_polaczenie.Close();
                }               
                
                
                
                // Short pause between accepts keeps the loop from spinning.
                Thread.Sleep(10);
            } while (dziala == true);
        }
    }
}
