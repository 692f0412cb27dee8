/*
 * Represents a building unit: the owner index is stored as its colour, its type is Budynek, its
 * armour is BudynekH, and its dobudowy list of unit kinds starts empty.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DC2
{
    class P_Budynek : C_Unit
    {
        public List<E_RodzajJednostki> dobudowy;
        public P_Budynek(Point pozycja_jednostki, int wlasciciel)
            : base(pozycja_jednostki)
        {
            this.kolor = wlasciciel; 
            this.typ = E_TypJednostki.Budynek;
            this.pancerz = E_PancerzJednostki.BudynekH;
            this.dobudowy = new List<E_RodzajJednostki>();
        }
    }
}
