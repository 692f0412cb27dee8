/*
 * Turns player orders into '#'-delimited text sent through the network client, and applies
 * received orders to units of the shared game state. Each sender writes "GAME#command#arguments#",
 * and InterpretujRozkaz splits the received text on '#' and dispatches on the command word, so
 * command names and argument order must match on both sides. Unit orders address units by their
 * index in the shared unit list. Build orders either add a drop ship carrying a new building near
 * the player's start point, or append a unit type to one of that player's existing buildings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace DC2
{
    class C_ObslugaRozkazow
    {
        /// <summary>
        /// Sending unit 3 to (10,12) gives "GAME#IDZ#3#10#12#"; the trailing '#' leaves an empty
        /// last field after the split.
        /// </summary>
        public void WyslijIdz(int indeks_jednostki, Point punkt_docelowy)
        {
            C_Siec.PobierzSiec().klient.WyslijRozkaz("GAME#IDZ#" + indeks_jednostki.ToString() + "#" + punkt_docelowy.X.ToString()+"#"+punkt_docelowy.Y.ToString()+"#");
        }
        public void WyslijPrzyslijPosilki(int indeks_jednostki, Point punkt_docelowy)
        {
            C_Siec.PobierzSiec().klient.WyslijRozkaz("GAME#POSILKI#" + indeks_jednostki.ToString() + "#" + punkt_docelowy.X.ToString() + "#" + punkt_docelowy.Y.ToString() + "#");
        }
        public void WyslijAtak(int indeks_jednostki, int indeks_wroga)
        {
            C_Siec.PobierzSiec().klient.WyslijRozkaz("GAME#ATAK#" + indeks_jednostki.ToString() + "#" + indeks_wroga.ToString() + "#");
        }
        public void WyslijZatrzymajSie(int indeks_jednostki)
        {
            // ZACHAMUJ is the stop word that InterpretujRozkaz matches to R_Stop.
            C_Siec.PobierzSiec().klient.WyslijRozkaz("GAME#ZACHAMUJ#" + indeks_jednostki.ToString() + "#" );
        }
        public void WyslijTrybMarszu(int indeks_jednostki)
        {
            C_Siec.PobierzSiec().klient.WyslijRozkaz("GAME#MARSZ#" + indeks_jednostki.ToString() + "#" );
        }
        public void WyslijTrybNatarcia(int indeks_jednostki)
        {
            C_Siec.PobierzSiec().klient.WyslijRozkaz("GAME#NATARCIE#" + indeks_jednostki.ToString() + "#");
        }
        public void WyslijZatrzymajWydobycie(int indeks_jednostki)
        {
            // Sends AKCJA, which the receiver applies as ZatrzymajWydobycie on a J_Exploiter.
            C_Siec.PobierzSiec().klient.WyslijRozkaz("GAME#AKCJA#" + indeks_jednostki.ToString() + "#" );
        }
        /// <summary>
        /// Sends the enum name and the local player's index; the receiver compares the text with
        /// enum names and uses the index to pick the player's colour and start point.
        /// </summary>
        public void WyslijBudowe(E_RodzajJednostki rodzaj)
        {
            C_Siec.PobierzSiec().klient.WyslijRozkaz("GAME#ADDBUILD#" + rodzaj.ToString() + "#" + C_Potyczka.PobierzPotyczke().moj_indeks.ToString() + "#");
        }
        /// <summary>
        /// Index 1 must be GAME, so one leading field comes before it and is never examined. For
        /// example "X#GAME#IDZ#3#10#12#" gives command "IDZ", unit "3" and point "10","12". A
        /// command word that matches nothing is ignored, and Convert.ToInt32 throws on a
        /// non-numeric field.
        /// </summary>
        public void InterpretujRozkaz(string rozkazy)
        {
            string[] parametry = rozkazy.Split('#');
            if (parametry[1] == "GAME")
            {
                if (parametry[2] == "IDZ")
                {
                    // Unit orders lock the unit list, so they don't interleave with other code
                    // that locks the same list; false is passed to R_Move as it stands.
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki) { C_Potyczka.PobierzPotyczke().jednostki.jednostki[Convert.ToInt32(parametry[3])].R_Move(new Point(Convert.ToInt32(parametry[4]), Convert.ToInt32(parametry[5])), false); }
                }
                if (parametry[2] == "POSILKI")
                {
                    // The cast needs the unit to be a J_Commander, and any other type throws
                    // InvalidCastException.
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki) { ((J_Commander)C_Potyczka.PobierzPotyczke().jednostki.jednostki[Convert.ToInt32(parametry[3])]).RozkazPrzyslijPosilki(new Point(Convert.ToInt32(parametry[4]), Convert.ToInt32(parametry[5]))); }
                }
                if (parametry[2] == "ATAK")
                {
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki) { C_Potyczka.PobierzPotyczke().jednostki.jednostki[Convert.ToInt32(parametry[3])].Atak(Convert.ToInt32(parametry[4])); }
                }
                if (parametry[2] == "ZACHAMUJ")
                {
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki) { ((P_Jednostka)C_Potyczka.PobierzPotyczke().jednostki.jednostki[Convert.ToInt32(parametry[3])]).R_Stop(); }
                }
                if (parametry[2] == "MARSZ")
                {
                    // MARSZ turns off agresywna and clears the target wrog to -1, while NATARCIE
                    // only turns agresywna on and leaves the target as it is.
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki) { ((P_Jednostka)C_Potyczka.PobierzPotyczke().jednostki.jednostki[Convert.ToInt32(parametry[3])]).agresywna = false; ((P_Jednostka)C_Potyczka.PobierzPotyczke().jednostki.jednostki[Convert.ToInt32(parametry[3])]).wrog = -1; }
                }
                if (parametry[2] == "NATARCIE")
                {
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki) { ((P_Jednostka)C_Potyczka.PobierzPotyczke().jednostki.jednostki[Convert.ToInt32(parametry[3])]).agresywna = true; }
                }
                if (parametry[2] == "AKCJA")
                {
                    lock (C_Potyczka.PobierzPotyczke().jednostki.jednostki) { ((J_Exploiter)C_Potyczka.PobierzPotyczke().jednostki.jednostki[Convert.ToInt32(parametry[3])]).ZatrzymajWydobycie(); }
                }
                // Build orders don't take the unit lock. For buildings, the building is created at
                // Point.Zero and placed in a drop ship with the player's colour, set at an offset
                // from the player's start point: with start (10,20), ExoCenter lands at (9,21),
                // Barracks at (10,22), SciPod at (12,21) and RoboFtr at (11,20). All but ExoCenter
                // also pass a Vector2(16,0).
                if (parametry[2] == "ADDBUILD")
                {
                    if (parametry[3] == E_RodzajJednostki.ExoCenter.ToString())
                    {
                        var dobud= new List<C_Unit>();
                        dobud.Add(new J_ExoCenter(Point.Zero, C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor));
                        C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_DropShip(new Point(C_Potyczka.PobierzPotyczke().mapa.startowiska[C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].startowisko].X-1, C_Potyczka.PobierzPotyczke().mapa.startowiska[C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].startowisko].Y+1), C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor, dobud));
                    }
                    if (parametry[3] == E_RodzajJednostki.Barracks.ToString())
                    {
                        var dobud = new List<C_Unit>();
                        dobud.Add(new J_Barracks(Point.Zero, C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor));
                        C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_DropShip(new Point(C_Potyczka.PobierzPotyczke().mapa.startowiska[C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].startowisko].X, C_Potyczka.PobierzPotyczke().mapa.startowiska[C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].startowisko].Y + 2), C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor, dobud, new Vector2(16, 0)));
                    }
                    if (parametry[3] == E_RodzajJednostki.SciPod.ToString())
                    {
                        var dobud = new List<C_Unit>();
                        dobud.Add(new J_SciPod(Point.Zero,C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor));
                        C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_DropShip(new Point(C_Potyczka.PobierzPotyczke().mapa.startowiska[C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].startowisko].X+2, C_Potyczka.PobierzPotyczke().mapa.startowiska[C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].startowisko].Y+1), C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor, dobud, new Vector2(16, 0)));
                    }
                    if (parametry[3] == E_RodzajJednostki.RoboFtr.ToString())
                    {
                        var dobud = new List<C_Unit>();
                        dobud.Add(new J_RoboFtr(Point.Zero, C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor));
                        C_Potyczka.PobierzPotyczke().jednostki.DodajJednostke(new J_DropShip(new Point(C_Potyczka.PobierzPotyczke().mapa.startowiska[C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].startowisko].X + 1, C_Potyczka.PobierzPotyczke().mapa.startowiska[C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].startowisko].Y), C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor, dobud, new Vector2(16, 0)));
                    }
                    // Unit types go into the dobudowy list of the player's building found by
                    // colour, cast to P_Budynek: Trooper goes to Barracks, Reaper to RoboFtr and
                    // Exploiter to ExoCenter.
                    if (parametry[3] == E_RodzajJednostki.Trooper.ToString())
                    {
                        ((P_Budynek)C_Potyczka.PobierzPotyczke().jednostki.ZrwocJednosteke(C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor, E_RodzajJednostki.Barracks, E_TypJednostki.Budynek)).dobudowy.Add(E_RodzajJednostki.Trooper);
                    }
                    if (parametry[3] == E_RodzajJednostki.Reaper.ToString())
                    {
                        ((P_Budynek)C_Potyczka.PobierzPotyczke().jednostki.ZrwocJednosteke(C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor, E_RodzajJednostki.RoboFtr, E_TypJednostki.Budynek)).dobudowy.Add(E_RodzajJednostki.Reaper);
                    }
                    if (parametry[3] == E_RodzajJednostki.Exploiter.ToString())
                    {
                        ((P_Budynek)C_Potyczka.PobierzPotyczke().jednostki.ZrwocJednosteke(C_Potyczka.PobierzPotyczke().gracze[Convert.ToInt32(parametry[4])].kolor, E_RodzajJednostki.ExoCenter, E_TypJednostki.Budynek)).dobudowy.Add(E_RodzajJednostki.Exploiter);
                    }
                }
            }
        }
    }
}
