/*
 * Non-steerable colour selector holding an index from 0 to 7 that wraps around in both directions.
 * Narysuj shows the texture for the displayed colour kolor2 and animation frame klatka. WPrawo and
 * WLewo change the index and restart the animation, and Czynnosc advances it once per call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
	public class C_Kolory : C_Kontrolka
	{
		public int kolor;
		/// <summary>
		/// Colour actually shown, which can lag kolor until the left-turn animation finishes.
		/// </summary>
		private int kolor2;
		private int klatka;
		private int skok;
		private int kierunek;
		private int kolor_podstawowy;
		private string grafika;
		public C_Kolory( string nazwa_kontrolki, Vector2 pozycja_kontrolki, int poczatkowy_kolor):
			base( nazwa_kontrolki, pozycja_kontrolki)
		{
			sterowalna = false;
			this.kolor_podstawowy = poczatkowy_kolor;
			this.kolor = poczatkowy_kolor;
			this.kolor2 = poczatkowy_kolor;
			this.skok = 0;
			this.klatka = 0;
			this.kierunek = 1;
			this.grafika = "kolor";
		}
		public override void Narysuj( SpriteBatch spriteBatch, int fade)
		{
			string ciag_znakowy = "";
			if( !ukryta)
			{
				ciag_znakowy = grafika + "/" + grafika + "_" + kolor2 + "_" + klatka;
				spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface[ciag_znakowy], pozycja, new Color( fade, fade, fade, fade));
			}
		}
		public override int Obsluga( )
		{
			return 0;
		}
		public override void Reset( )
		{
			this.kolor = this.kolor_podstawowy;
			this.kolor2 = this.kolor_podstawowy;
			this.skok = 0;
			this.klatka = 0;
			this.kierunek = 1;
		}
		/// <summary>
		/// Only frame 0 counts ticks; after 8 calls it moves to frame 1 and stays there until the
		/// next turn. Turning left also steps kolor2 down at that point, so from kolor 0 the
		/// display goes 0 to 7, matching kolor.
		/// </summary>
		public override void Czynnosc( )
		{
			if( this.kierunek == 1) 
			{ 
				if( this.klatka == 0) 
				{
					this.skok++;
					if( this.skok == 8)
					{
						this.skok = 0;
						this.klatka += 1;
					}
				}
			}
			if( this.kierunek == 0)
			{
				if( this.klatka == 0)
				{
					this.skok += 1;
					if( this.skok == 8)
					{
						this.skok = 0;
						this.klatka++;
						this.kolor2--;
						if( this.kolor2 < 0) 
						{
							this.kolor2 = 7;
						}
					}
				}
			}
		}
		/// <summary>
		/// 0 turns left and 1 turns right; any other value does nothing.
		/// </summary>
		public void Przewin( int kierunek = 1)
		{
			if( kierunek == 0) this.WLewo();
			if( kierunek == 1) this.WPrawo();
		}
		public void WPrawo( )
		{
			this.klatka = 0;
			this.skok = 0;
			kolor++;
			if( kolor > 7 )
			{
				kolor = 0;
			}
			// Turning right shows the new colour at once, unlike WLewo.
			kolor2 = kolor;
			this.kierunek = 1;
        }
		public void WLewo( )
		{
			this.klatka = 0;
			this.skok = 0;
			// Keeps the old colour on screen during frame 0; Czynnosc later steps kolor2 to the
			// new one.
			kolor2 = kolor;
			kolor--;
			if( kolor < 0 )
			{
				kolor = 7;
			}
			this.kierunek = 0;
		}
	}
}
