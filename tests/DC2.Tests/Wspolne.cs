using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace DC2.Tests
{
    /// <summary>
    /// One Game1 for every test: the game's singletons are static. It is built under the display
    /// that DISPLAY names (Xvfb in CI) and stepped frame by frame with RunOneFrame.
    /// </summary>
    public class GraFixture
    {
        public Game1 gra;

        public GraFixture()
        {
            // Maps/ is read from the working directory, Content/ from the program's folder.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            gra = new Game1();
            // Frames run back to back instead of waiting for the 60 Hz step.
            gra.IsFixedTimeStep = false;
            gra.RunOneFrame();
        }

        /// <summary>
        /// Steps the game until warunek holds, drawing only every tenth frame to save time.
        /// It gives up once klatki_max frames are spent and at least five seconds have passed:
        /// frames run back to back, and the game's network threads pause on the wall clock.
        /// </summary>
        public void Czekaj(Func<bool> warunek, int klatki_max = 3000, string opis = "")
        {
            var zegar = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; (i < klatki_max || zegar.ElapsedMilliseconds < 5000) && !warunek(); i++)
            {
                if (i % 10 != 0) gra.SuppressDraw();
                gra.RunOneFrame();
            }
            Assert.True(warunek(), "not reached: " + opis + "; console: " + string.Join(" | ", Refleksja.Wpisy(C_Konsola.PobierzKonsole()).Where(t => t != "").Select(t => t.Length > 60 ? t.Substring(0, 60) : t).Reverse().Take(12)));
        }

        public void Klatki(int ile)
        {
            for (int i = 0; i < ile; i++) gra.RunOneFrame();
        }

        public C_Kontrolka Kontrolka(string ekran, string nazwa)
        {
            return gra.menu.Ekran(ekran).Kontrolka(nazwa);
        }
    }

    [CollectionDefinition("Gra", DisableParallelization = true)]
    public class GraKolekcja : ICollectionFixture<GraFixture> { }

    /// <summary>
    /// Runs a class's tests in the order of their names: the menu, lobby and skirmish follow one
    /// another in one game.
    /// </summary>
    public class PoNazwie : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> przypadki) where TTestCase : ITestCase
        {
            return przypadki.OrderBy(p => p.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    public static class Refleksja
    {
        public static T Pole<T>(object obiekt, string nazwa)
        {
            for (Type t = obiekt.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nazwa, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return (T)f.GetValue(obiekt);
            }
            throw new MissingFieldException(nazwa);
        }

        /// <summary>
        /// The texts of the lines of a chat box, chat panel or console (their "wpisy").
        /// </summary>
        public static string[] Wpisy(object kontrolka)
        {
            return Pole<Array>(kontrolka, "wpisy").Cast<object>().Select(w => Pole<string>(w, "tresc")).ToArray();
        }

        public static void Ustaw(object obiekt, string nazwa, object wartosc)
        {
            for (Type t = obiekt.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nazwa, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(obiekt, wartosc); return; }
            }
            throw new MissingFieldException(nazwa);
        }
    }

    /// <summary>
    /// A second player over a plain TCP socket that speaks the game's frames (C_Wezel): numbered
    /// "n%payload%~" packets and control packets numbered -1. It answers every batch the host
    /// sends with its own queued commands, or NOPE, as C_Klient does, so the lockstep goes on.
    /// </summary>
    public class GraczTcp : IDisposable
    {
        Socket soket;
        Thread watek;
        volatile bool dziala;
        int numer;
        // Markers are unique across every player of the run, since replayed history holds the
        // batches of those who had the slot before.
        static int znaczniki;
        int znacznik;
        string nick;
        public volatile int indeks = -1;
        public readonly ConcurrentQueue<string> sterowanie = new ConcurrentQueue<string>();
        public readonly List<string> rozkazy = new List<string>();
        readonly ConcurrentQueue<string> do_wyslania = new ConcurrentQueue<string>();

        public GraczTcp(string nick_gracza, bool odpowiada = true)
        {
            nick = nick_gracza;
            soket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            soket.Connect("127.0.0.1", 8888);
            dziala = true;
            watek = new Thread(() => Petla(odpowiada)) { IsBackground = true };
            watek.Start();
        }

        public void Rozkaz(string tresc)
        {
            do_wyslania.Enqueue(tresc);
        }

        public bool Odebral(string fragment)
        {
            lock (rozkazy) return rozkazy.Any(r => r.Contains(fragment));
        }

        public bool Sterowanie(string fragment)
        {
            return sterowanie.Any(r => r.Contains(fragment));
        }

        void Wyslij(string paczka)
        {
            soket.Send(Encoding.ASCII.GetBytes(numer++ + "%" + paczka + "%~"));
        }

        /// <summary>
        /// Sends the queued commands with a numbered NOPE marker. The host keeps one batch per
        /// player until it broadcasts, so the next batch goes out only once the marker has come
        /// back in a broadcast.
        /// </summary>
        void WyslijPaczke()
        {
            string paczka = "";
            while (do_wyslania.TryDequeue(out string r)) paczka += indeks + "#" + r + "^";
            znacznik = Interlocked.Increment(ref znaczniki);
            Wyslij(paczka + indeks + "#NOPE#" + znacznik + "#^");
        }

        void Petla(bool odpowiada)
        {
            string bufor = "";
            byte[] dane = new byte[65536];
            try
            {
                while (dziala)
                {
                    int n = soket.Receive(dane);
                    if (n == 0) break;
                    bufor += Encoding.ASCII.GetString(dane, 0, n);
                    int koniec;
                    while ((koniec = bufor.IndexOf('~')) >= 0)
                    {
                        string[] pakiet = bufor.Substring(0, koniec).Split('%');
                        bufor = bufor.Substring(koniec + 1);
                        if (pakiet.Length != 3) continue;
                        if (pakiet[0] == "-1")
                        {
                            sterowanie.Enqueue(pakiet[1]);
                            if (pakiet[1].StartsWith("UST#") && odpowiada)
                            {
                                indeks = Convert.ToInt32(pakiet[1].Split('#')[1]);
                                Rozkaz("CORE#WIT#" + nick + "#");
                                WyslijPaczke();
                            }
                        }
                        else
                        {
                            lock (rozkazy) rozkazy.AddRange(pakiet[1].Split('^'));
                            if (odpowiada && pakiet[1].Contains(indeks + "#NOPE#" + znacznik + "#"))
                            {
                                WyslijPaczke();
                            }
                        }
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// Leaves as the game's own client does at its end: a QUIT control packet, then the close.
        /// </summary>
        public void Dispose()
        {
            try { soket.Send(Encoding.ASCII.GetBytes("-1%QUIT#%~")); } catch { }
            Thread.Sleep(50);
            dziala = false;
            soket.Close();
        }
    }
}
