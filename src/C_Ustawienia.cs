/*
 * Holds the game settings with their starting values, plus a store of named debug readings. Pomiar
 * adds or overwrites a reading while holding a lock. When the debuging setting is on, NaniesDane
 * clears the console and writes each stored reading that is not "0" as a "name: value" line.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace DC2
{
    public class C_Ustawienia
    {
        public string wersja;
        public bool pelen_ekran;
        public float glosnosc_muzyki;
        public float glosnosc_dzwiekow;
        public bool debuging;

        public C_Ustawienia()
        {
            wersja = "ALPHA 2.00";
            pelen_ekran = true;
            glosnosc_muzyki = 0.5f;
            glosnosc_dzwiekow = 0.5f;
            debuging = false;
        }
    }
    public class C_Debuging
    {
        private Dictionary<string, string> pomiary;

        public C_Debuging()
        {
            pomiary = new Dictionary<string, string>();
        }
        public void Pomiar(string nazwa, string wartosc)
        {
            lock (pomiary)
                if (pomiary.ContainsKey(nazwa))
                {
                    pomiary[nazwa] = wartosc;
                }
                else
                {
                    pomiary.Add(nazwa, wartosc);
                }
        }
        public void NaniesDane()
        {
            // The setting is read through Game1 on each call, so switching it takes effect on the
            // next call.
            if (Game1.PobierzGame().ustawienia.debuging)
            {
                C_Konsola.PobierzKonsole().Wyczysc();
                for (int i = 0; i < pomiary.Count; i++)
                {
                    var pomiar = pomiary.ElementAt(i);
                    // Game1 stores whole milliseconds, so steps that took under a millisecond are
                    // hidden.
                    if (pomiar.Value != "0")
                    {
                        C_Konsola.PobierzKonsole().DodajWpis(pomiary.ElementAt(i).Key + ": " + pomiary.ElementAt(i).Value);
                    }
                }
            }
        }
    }
}
