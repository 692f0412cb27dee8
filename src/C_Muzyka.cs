/*
 * Plays background music from two playlists, indexed 0 and 1, and short sound effects. Obsluga is
 * called once per tick: every 60 calls it counts down one second. When the countdown runs out,
 * Odtworz starts the next track and the countdown is reloaded with that track's length.
 * ZmienRodzaj switches playlists, stops playback and rearms the countdown, so the new list starts
 * about 60 calls later. C_Muzyka is a lazily created single instance.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace DC2
{
    class C_Piosenka
    {
        public string nazwa;
        public int czas;

        public C_Piosenka(string nazwapiosenki, int czastrwania)
        {
            this.nazwa = nazwapiosenki;
            this.czas = czastrwania;
        }
    }

    class C_Muzyka
    {
        protected static C_Muzyka instance;

        public static C_Muzyka PobierzMuzyke()
        {
            if (C_Muzyka.instance == null)
            {
                C_Muzyka.instance = new C_Muzyka();
            }
            return C_Muzyka.instance;
        }

        /// <summary>
        /// One dictionary per music kind, keyed by track name. Tracks are picked by position with
        /// ElementAt, so terazgrana is an index into the dictionary's enumeration.
        /// </summary>
        Dictionary<string, C_Piosenka>[] lista;
        /// <summary>
        /// Index of the playing track, or -1 when nothing has been chosen since startup or since
        /// ZmienRodzaj.
        /// </summary>
        int terazgrana;
        int[] iloscpiosenek;
        int sekundy;
        int takty;
        int rodzaj_muzyki;    //0 ekrany 1 pozostale

        //konstruktor---------------------------
        public C_Muzyka()
        {
            this.lista = new Dictionary<string, C_Piosenka>[2];
            lista[0] = new Dictionary<string, C_Piosenka>();
            lista[1] = new Dictionary<string, C_Piosenka>();
            this.iloscpiosenek=new int[2];
            this.iloscpiosenek[0]=0;
            this.iloscpiosenek[1]=0;
            this.sekundy = 1;
            this.takty = 0;
            this.terazgrana = -1;
            this.rodzaj_muzyki = 0;

            MediaPlayer.Volume = Game1.PobierzGame().ustawienia.glosnosc_muzyki;
            ZaladujPlayListe();
        }

        public void DodajPiosenke(string nazwapiosenki,int rodzaj)
        {
            C_Zasoby.PobierzZasoby().Muzyka.Zaladuj(nazwapiosenki);
            // Convert.ToInt32 rounds the duration to the nearest second, with ties to even: 183.5
            // gives 184 and 184.5 gives 184. A duplicate name makes Dictionary.Add throw before
            // the count is incremented.
            this.lista[rodzaj].Add(nazwapiosenki, new C_Piosenka(nazwapiosenki, Convert.ToInt32(C_Zasoby.PobierzZasoby().Muzyka[nazwapiosenki].Duration.TotalSeconds)));
            this.iloscpiosenek[rodzaj]++;
        }

        public void Odtworz()
        {
            if (iloscpiosenek[rodzaj_muzyki] == 0)
                return;
            // The first track after startup or a kind change is always index 0. After that a
            // random index is drawn, repeated until it differs from the current one, unless the
            // list holds only one track.
            if (this.terazgrana == -1)
            {
                this.terazgrana = 0;
            }
            else
            {
                Random random = new Random();
                int nowynumer;
                do
                {
                    nowynumer = random.Next(0, this.iloscpiosenek[rodzaj_muzyki]);
                } while (nowynumer == this.terazgrana && this.iloscpiosenek[rodzaj_muzyki] > 1);
                this.terazgrana = nowynumer;
            }
            
            // The volume setting is reapplied on every track start, so a changed music volume
            // takes effect with the next track.
            MediaPlayer.Volume = Game1.PobierzGame().ustawienia.glosnosc_muzyki;
            MediaPlayer.Play(C_Zasoby.PobierzZasoby().Muzyka[Enumerable.ElementAt(this.lista[rodzaj_muzyki], this.terazgrana).Value.nazwa]);
        }

        public void ZmienRodzaj(int nowy_rodzaj)
        {
            rodzaj_muzyki = nowy_rodzaj;
            MediaPlayer.Stop();
            terazgrana = -1;
            sekundy = 1;
        }

        public void Obsluga()
        {
            this.takty++;

            if (this.takty >= 60)
            {
                this.sekundy--;

                this.takty = 0;
            }

            // sekundy starts at 1, so the first track starts once takty has reached 60.
            if (this.sekundy <= 0)
            {
                this.Odtworz();

                this.sekundy = Enumerable.ElementAt(this.lista[rodzaj_muzyki], this.terazgrana).Value.czas;

                this.takty = 0;
            }
        }

        private void ZaladujPlayListe()
        {
            this.DodajPiosenke("menu",0);
            this.DodajPiosenke("track_1", 1);
            this.DodajPiosenke("track_2", 1);
            this.DodajPiosenke("track_3", 1);
            this.DodajPiosenke("track_4", 1);
        }

        public void OdtworzDzwiek(string nazwa, float glosnosc = 1.0f, float kanal = 0.0f) 
        {
            // The effect volume is scaled by the global sound setting, pitch is left at 0, and
            // kanal is the stereo pan.
            C_Zasoby.PobierzZasoby().Dzwieki[nazwa].Play(glosnosc * Game1.PobierzGame().ustawienia.glosnosc_dzwiekow, 0.0f, kanal);
        }
    }
}
