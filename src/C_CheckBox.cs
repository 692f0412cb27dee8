using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DC2 {
	/// <summary>
	/// Toggle box whose click calls the hooked function with a stored int; in a lobby row that int
	/// is the slot index.
	/// </summary>
	public class C_CheckBox : C_Kontrolka {

		public string grafika;

        //podpieta funkcja programu pod buttona
        public event szablon_funkcji funkcja;

        public int parametr;
		public bool zaznaczenie;
        public delegate void szablon_funkcji(int x = 0);

        // konstruktor - przujmuje parametry: nazwa, x, y
        public C_CheckBox(string nazwa_kontrolki, Vector2 pozycja_kontrolki, szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, bool dziala = true, bool zaznacz = false) : base(nazwa_kontrolki, pozycja_kontrolki) {
			sterowalna = true;

            // Wraps the passed method in a new delegate; a null podpieta_funkcja throws here, so a
            // box needs a handler at construction.
            funkcja = new szablon_funkcji(podpieta_funkcja);
            enabled = dziala;
            parametr = parametr_funkcji;
			zaznaczenie = zaznacz;
			// Hit area comes from the check_1_0 texture, assuming all four state images share its
			// size.
			wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface["check/check_1_0"].Width;
		    wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface["check/check_1_0"].Height;
        }

        // rysowanie obiektów
        public override void Narysuj(SpriteBatch spriteBatch, int fade) {
			if (ukryta == false) {
				if (fokus == true && enabled == true) {
					if (zaznaczenie == true) {
						spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["check/check_1_1"], pozycja, new Color(fade, fade, fade, fade));
					} else {
						spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["check/check_0_1"], pozycja, new Color(fade, fade, fade, fade));
					}
				} else {
					if (zaznaczenie == true) {
						spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["check/check_1_0"], pozycja, new Color(fade, fade, fade, fade));
					} else {
						spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["check/check_0_0"], pozycja, new Color(fade, fade, fade, fade));
					}
				}
			}
		}

		/// <summary>
		/// Flips the tick and locks or unlocks the matching row; parametr must be the index of an
		/// existing "slot" control, or the cast gives null and the call throws.
		/// </summary>
		public void ZaznaczOdznacz() {
			zaznaczenie = !zaznaczenie;

            //lock slot if actor ready
            if (zaznaczenie == true) {
                ( Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + parametr) as C_Slot).Lock();
            }

            //open it if unready
            if (zaznaczenie == false) {
                ( Game1.PobierzGame().menu.Ekran("server").Kontrolka("slot" + parametr) as C_Slot).UnLock();
            }
		}

		// obsługa kontrolki
		public override int Obsluga() {
			bool zawiera = false;

			if (C_Mysz.PobierzMysz().Stan().X >= pozycja.X) {
				if (C_Mysz.PobierzMysz().Stan().X <= pozycja.X + wymiar.X) {
					if (C_Mysz.PobierzMysz().Stan().Y >= pozycja.Y) {
						if (C_Mysz.PobierzMysz().Stan().Y <= pozycja.Y + wymiar.Y) {
							zawiera = true;
						}
					}
				}
			}

			// czy podpieto funkcję pod jakikolwliek guzik
			if (funkcja != null) {
				// kliknięcie guzika
				// Enter toggles once per press, not again on every call while it is held.
				if (C_Klawiatura.PobierzKlawiature().Push(Keys.Enter) || (zawiera == true && C_Mysz.PobierzMysz().Klik(0))) {
					//dźwięk kliknięcia
					C_Muzyka.PobierzMuzyke().OdtworzDzwiek("button");

					//wywoław funkcję podpietą pod guzik
					funkcja(parametr);
					// Returns 20 after a click and 0 otherwise.
					return 20;
				}
				return 0;

				// czy nie podpieto funkcji
			} else {
				return 0;
			}
		}

        //reset do factory settings
        public override void Reset() {
			// Only clears the tick; it does not unlock the row's arrows.
			zaznaczenie = false;
		}

        //change state of button
        public void Enabled(bool dziala) {
            enabled = dziala;
        }
    }
}
