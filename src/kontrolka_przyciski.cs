/*
 * Menu buttons sharing one base that holds a callback, its parameter, a label and an entry
 * animation. While stan is 0, Czynnosc plays frames 0 to ilosc_klatek, each lasting skok_max
 * calls, then sets stan to 1. In stan 1 the subclasses draw a focused or normal face. Obsluga runs
 * the callback on Enter or a left click inside the bounds and returns 20 when it does, or 0
 * otherwise. C_ButtonT draws a centred text label, and C_ButtonStrzalkaP draws an arrow with no
 * label.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
	public class C_But : C_Kontrolka
	{
		public string grafika;
		public delegate void szablon_funkcji( int x = 0);
		public event szablon_funkcji funkcja;
		public int parametr;
		public string napis;
		/// <summary>
		/// 0 while the entry animation plays, 1 once it has finished.
		/// </summary>
		public int stan;
		public int skok;
		public int skok_max;
		public int klatka;
		public int ilosc_klatek;
		private bool wyciszony;
		public C_But( string nazwa_kontrolki, Vector2 pozycja_kontrolki, string tekst, szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, bool dziala = true, bool wycisz = false):
			base( nazwa_kontrolki, pozycja_kontrolki)
		{
			sterowalna = true;
			napis = tekst;
			funkcja = new szablon_funkcji( podpieta_funkcja.Invoke);
			enabled = dziala;
			parametr = parametr_funkcji;
			stan = 0;
			skok = 0;
			klatka = 0;
			ilosc_klatek = 4;
			skok_max = 5;
			wyciszony = wycisz;
		}
		protected void Funkcja() 
		{
			this.funkcja( this.parametr);
		}
		public override int Obsluga( )
		{
			// Hidden or disabled buttons never react.
			if( this.enabled && !this.ukryta)
			{
				bool zawiera = false;

				if( C_Mysz.PobierzMysz().Stan().X >= pozycja.X)
				{
					if( C_Mysz.PobierzMysz().Stan().X <= pozycja.X + wymiar.X)
					{
						if( C_Mysz.PobierzMysz().Stan().Y >= pozycja.Y)
						{
							if( C_Mysz.PobierzMysz().Stan().Y <= pozycja.Y + wymiar.Y)
							{
								zawiera = true;
							}
						}
					}
				}
				if( funkcja != null)
				{
					// Enter is read as held rather than as a fresh press, so the callback runs on
					// every call while the key stays down.
					if( C_Klawiatura.PobierzKlawiature().Stan().IsKeyDown( Keys.Enter) || (zawiera && C_Mysz.PobierzMysz().Klik( ( int) C_Mysz.PrzyciskMyszy.Lewy)))
					{
						C_Muzyka.PobierzMuzyke().OdtworzDzwiek( "button", 1f, 0f);
						this.funkcja( parametr);
						return 20;
					}
					return 0;
				}
				else  return 0;
			}
			return 0;
		}
		public override void Czynnosc( )
		{
			// The "active" sound plays at the very start of the entry animation unless the button
			// was built muted; after Reset it plays again.
			if( this.stan == 0 && this.klatka == 0 && this.skok == 0 && !this.wyciszony)
			{
				C_Muzyka.PobierzMuzyke().OdtworzDzwiek( "active", 1f, 0f);
			}
			if( this.stan == 0)
			{
				this.skok += 1;
				if( this.skok == this.skok_max )
				{
					this.klatka += 1;
					this.skok = 0;
					// With 4 frames and 5 ticks each, klatka reaches 5 after 25 calls and is reset
					// to 0 in the same call, so frame 5 is never drawn.
					if( this.klatka > this.ilosc_klatek)
					{
						this.klatka = 0;
						this.stan = 1;
					}
				}
			}
		}
		public override void Reset( ) 
		{
			this.stan = 0;
			this.klatka = 0;
			this.skok = 0;
		}
		public void Enabled( bool dziala )
		{
			this.enabled = dziala;
		}
	}
	public class C_ButtonT : C_But
	{
		/// <summary>
		/// Passes no wycisz, so this button is never muted.
		/// </summary>
		public C_ButtonT( string nazwa_kontrolki, Vector2 pozycja_kontrolki, string tekst, szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, bool dziala = true):
			base( nazwa_kontrolki, pozycja_kontrolki, tekst, podpieta_funkcja, parametr_funkcji, dziala)
		{
			this.grafika = "button3";
			this.wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface[this.grafika + "/" + this.grafika + "_0_0"].Width;
			this.wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface[this.grafika + "/" + this.grafika + "_0_0"].Height;
		}
		public override void Narysuj( SpriteBatch spriteBatch, int fade)
		{
			if( this.stan == 0) 
			{
				spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[this.grafika + "/" + this.grafika + "_0_" + this.klatka], this.pozycja, new Color( fade, fade, fade, fade));
			}
			else
			{
				if( fokus)
				{
					spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[this.grafika + "/" + this.grafika + "_2_0"], this.pozycja, new Color( fade, fade, fade, fade));
					// The label is centred horizontally at scale 0.6 and drawn 8 pixels below the
					// top: width 200 with text 80 wide starts it 60 pixels in. Focus uses the
					// "MenuL" font, and every other state uses "MenuLD".
					C_Czcionka.PobierzCzionki().Napisz( "MenuL", this.napis, 0.6f, new Vector2( this.pozycja.X + this.wymiar.X / 2f - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu( "MenuL", napis, 0.6f) / 2f, this.pozycja.Y + 8), spriteBatch, fade);
				}
				else
				{
					if( enabled)
					{
						spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[this.grafika + "/" + this.grafika + "_1_0"], this.pozycja, new Color( fade, fade, fade, fade));
						C_Czcionka.PobierzCzionki().Napisz( "MenuLD", this.napis, 0.6f, new Vector2( this.pozycja.X + this.wymiar.X / 2f - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu( "MenuLD", napis, 0.6f) / 2f, this.pozycja.Y + 8), spriteBatch, fade);
					}
					else
					{
						spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[this.grafika + "/" + this.grafika + "_1_0"], this.pozycja, new Color( fade, fade, fade, fade));
						C_Czcionka.PobierzCzionki().Napisz( "MenuLD", this.napis, 0.6f, new Vector2( this.pozycja.X + this.wymiar.X / 2f - C_Czcionka.PobierzCzionki().PodajDlugoscNapisu( "MenuLD", napis, 0.6f) / 2f, this.pozycja.Y + 8), spriteBatch, fade);
					}
				}
			}
		}
	}
	public class C_ButtonStrzalkaP : C_But
	{
		public C_ButtonStrzalkaP( string nazwa_kontrolki, Vector2 pozycja_kontrolki, szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, bool dziala = true, bool wycisz = false):
			base( nazwa_kontrolki, pozycja_kontrolki, "", podpieta_funkcja, parametr_funkcji, dziala, wycisz)
		{
			grafika = "right";
			wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Width;
			wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_0_0"].Height;
		}
		public override void Narysuj( SpriteBatch spriteBatch, int fade)
		{
			// Unlike the text button, the arrow draws nothing while hidden.
			if( !ukryta)
			{
				if( this.stan == 0)
				{
					spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[this.grafika + "/" + this.grafika + "_0_" + this.klatka], this.pozycja, new Color( fade, fade, fade, fade));
				}
				else
				{
					if( fokus)
					{
						spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_2_0"], this.pozycja, new Color( fade, fade, fade, fade));
					}
					else
					{
						if( enabled)
						{
							spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], this.pozycja, new Color( fade, fade, fade, fade));
						}
						else
						{
							spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[grafika + "/" + grafika + "_1_0"], this.pozycja, new Color( fade, fade, fade, fade));
						}
					}
				}
			}
		}
	}
}
