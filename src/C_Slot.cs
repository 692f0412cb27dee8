/*
 * Builds and drives one player row on the "server" screen. The constructor registers the row's
 * labels, icons, arrow buttons, kick box and ready checkbox on that screen. Each name is a fixed
 * prefix plus the slot number, and every other method finds them again by those names through the
 * game's menu instead of keeping references. Ukryj and Pokaz switch the row's visibility, Odblokuj
 * reveals the arrows and enables the ready box, and Lock and UnLock only toggle the arrows'
 * enabled flags. C_CheckBox.ZaznaczOdznacz reaches Lock and UnLock by looking this row up as
 * "slot" plus its number, so the row must be registered under that name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2 {
    public class C_Slot : C_Kontrolka {
        /// <summary>
        /// Slot number. It is the suffix of every sub-control name and the parameter handed to the
        /// kick, ready, colour, flag and arrow controls, so rows need distinct numbers for the name
        /// lookups to reach the right row.
        /// </summary>
        int indeks;

        //konstruktor 
        public C_Slot(string nazwa_kontrolki, Vector2 pozycja_kontrolki, int numer, C_Menu menu) : base(nazwa_kontrolki, pozycja_kontrolki) {
            sterowalna = false;
            indeks = numer;


            // The sub-controls are added to the menu passed in, but Ukryj at the end and every
            // later method look them up through Game1's menu. The two must be the same menu, and
            // Game1 must already expose it when this constructor runs.
            menu.Ekran("server").NowaKontrolka(new C_Animacja("slotani" + indeks, pozycja_kontrolki, "slot", 42, 3, true, 0, false, true));
            menu.Ekran("server").NowaKontrolka(new C_Label("kto" + indeks, pozycja_kontrolki + new Vector2(7, 8), "Player", "Font1", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Obrazek("ikonaA" + indeks, pozycja_kontrolki + new Vector2(106, 5), "brain"));
            menu.Ekran("server").NowaKontrolka(new C_Label("rasa" + indeks, pozycja_kontrolki + new Vector2(174, 7), "Human", "Font1", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Obrazek("ikonaB" + indeks, pozycja_kontrolki + new Vector2(273, 5), "hum"));
            menu.Ekran("server").NowaKontrolka(new C_Label("nick" + indeks, pozycja_kontrolki + new Vector2(343, 8), "--", "Font2", 0.75f));
            menu.Ekran("server").NowaKontrolka(new C_Label("procent" + indeks, pozycja_kontrolki + new Vector2(530, 8), "", "Font2", 0.75f));

            

            
            menu.Ekran("server").NowaKontrolka(new C_Kolory("kolory" + indeks, pozycja_kontrolki + new Vector2(627, 8), indeks));
            // Arrow parameters pack slot and direction: the left arrow gets indeks * 10 and the
            // right one indeks * 10 + 1. For slot 3 the colour handler is bound with 30 for left
            // and 31 for right, and the flag and start-location arrows use the same scheme.
            menu.Ekran("server").NowaKontrolka(new C_ButtonStrzalkaL("lewok" + indeks, pozycja_kontrolki + new Vector2(601, 6), C_Siec.PobierzSiec().klient.WyslijKolor, indeks * 10, true, true));
            menu.Ekran("server").NowaKontrolka(new C_ButtonStrzalkaP("prawok" + indeks, pozycja_kontrolki + new Vector2(705, 6), C_Siec.PobierzSiec().klient.WyslijKolor, indeks * 10 + 1, true, true));

            menu.Ekran("server").NowaKontrolka(new C_Flagi("flagi" + indeks, pozycja_kontrolki + new Vector2(767, 8), indeks));
            menu.Ekran("server").NowaKontrolka(new C_ButtonStrzalkaL("lewof" + indeks, pozycja_kontrolki + new Vector2(741, 6), C_Siec.PobierzSiec().klient.WyslijFlage, indeks * 10, true, true));
            menu.Ekran("server").NowaKontrolka(new C_ButtonStrzalkaP("prawof" + indeks, pozycja_kontrolki + new Vector2(845, 6), C_Siec.PobierzSiec().klient.WyslijFlage, indeks * 10 + 1, true, true));

            menu.Ekran("server").NowaKontrolka(new C_ButtonStrzalkaL("lewos" + indeks, pozycja_kontrolki + new Vector2(879, 6), C_Siec.PobierzSiec().klient.WyslijStartowisko, indeks * 10, true, true));
            menu.Ekran("server").NowaKontrolka(new C_ButtonStrzalkaP("prawos" + indeks, pozycja_kontrolki + new Vector2(951, 6), C_Siec.PobierzSiec().klient.WyslijStartowisko, indeks * 10 + 1, true, true));
            // The start-location display gets indeks + 1, while the colour and flag displays get
            // indeks itself, so slot 0 passes 1 here.
            menu.Ekran("server").NowaKontrolka(new C_Location("startowisko" + indeks, pozycja_kontrolki + new Vector2(920, 8), indeks + 1));

            
            // The kick box is built with the plain slot number, not the times-ten arrow encoding.
            menu.Ekran("server").NowaKontrolka(new C_KickBox("kick" + indeks, pozycja_kontrolki + new Vector2(1001, 2), C_Siec.PobierzSiec().klient.WyslijKick, indeks, true));

            
            // The checkbox passes indeks to WyslijReady on a click or an Enter press. Its
            // ZaznaczOdznacz uses the same number to find this row as "slot" + indeks.
            menu.Ekran("server").NowaKontrolka(new C_CheckBox("check" + indeks, pozycja_kontrolki + new Vector2(1126, 2), C_Siec.PobierzSiec().klient.WyslijReady, indeks, true));

            // Rows start hidden. This call must come after every NowaKontrolka above, because it
            // looks each sub-control up by name. It also clears enabled on the kick box and
            // checkbox.
            Ukryj();
        }
        //reset kontrolki
        public override void Reset() {
            // Resets each sub-control in turn, which sets the checkbox back to unticked. This
            // method sets no visibility or enabled flags itself, so the row keeps whatever Ukryj,
            // Pokaz, Lock or UnLock last set.
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("slotani" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kto" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("ikonaA" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("rasa" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("ikonaB" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("procent" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kolory" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewok" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawok" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("flagi" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewof" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawof" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewos" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawos" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("startowisko" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kick" + indeks).Reset();
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("check" + indeks).Reset();
        }

        // schowaj element
        public void Ukryj() {
            // Hides the row object as well as all its sub-controls. Pokaz later restores
            // visibility but not the checkbox's enabled flag; only Odblokuj sets that back.
            ukryta = true;

            Game1.PobierzGame().menu.Ekran("server").Kontrolka("slotani" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kto" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("ikonaA" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("rasa" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("ikonaB" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("procent" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kolory" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewok" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawok" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("flagi" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewof" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawof" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewos" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawos" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("startowisko" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kick" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kick" + indeks).enabled = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("check" + indeks).ukryta = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("check" + indeks).enabled = false;
        }

        // pokaz element
        public void Pokaz() {
            // Shows the display parts and the checkbox but leaves all six arrow buttons hidden
            // until Odblokuj. The checkbox also stays disabled as Ukryj left it.
            ukryta = false;

            Game1.PobierzGame().menu.Ekran("server").Kontrolka("slotani" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kto" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("ikonaA" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("rasa" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("ikonaB" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("nick" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("procent" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("kolory" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("flagi" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("startowisko" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("check" + indeks).ukryta = false;
            
            // The kick box is shown only on the machine running the server, and never for slot 0.
            // Otherwise it stays hidden and disabled as Ukryj left it.
            if (C_Siec.PobierzSiec().czy_serwer && indeks != 0) {
                Game1.PobierzGame().menu.Ekran("server").Kontrolka("kick" + indeks).enabled = true;
                Game1.PobierzGame().menu.Ekran("server").Kontrolka("kick" + indeks).ukryta = false;
            }
        }







        // odblokuj kontrolki 
        public void Odblokuj() {
            // Unhides the six arrows and enables the checkbox, but leaves the arrows' enabled
            // flags alone. Arrows disabled by Lock stay disabled until UnLock.
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewok" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawok" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewof" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawof" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewos" + indeks).ukryta = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawos" + indeks).ukryta = false;

            Game1.PobierzGame().menu.Ekran("server").Kontrolka("check" + indeks).enabled = true;
        }

        // zablokuj kontrolki
        public void Lock() {
            
            // Only clears enabled on the six arrows and leaves them visible. Ticking ready through
            // C_CheckBox.ZaznaczOdznacz calls this, so a ready row's colour, flag and
            // start-location arrows are disabled; unticking calls UnLock.
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewok" + indeks).enabled = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawok" + indeks).enabled = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewof" + indeks).enabled = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawof" + indeks).enabled = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewos" + indeks).enabled = false;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawos" + indeks).enabled = false;
        }


        // odblokuj 
        public void UnLock() {
            // lewostrzalki
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewok" + indeks).enabled = true;
            // Re-enabling does not unhide, so arrows still hidden since Pokaz stay hidden until
            // Odblokuj.
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewof" + indeks).enabled = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("lewos" + indeks).enabled = true;

            // prawostrzalki
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawok" + indeks).enabled = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawof" + indeks).enabled = true;
            Game1.PobierzGame().menu.Ekran("server").Kontrolka("prawos" + indeks).enabled = true;
        }



    }
}
