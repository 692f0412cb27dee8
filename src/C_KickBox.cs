/*
 * Clickable box control sized from the "kick/kick_0" texture. Narysuj shows "kick/kick_1" only
 * while the box has focus and is enabled. Obsluga fires the attached callback with the stored
 * parameter when Enter is pressed or the left button clicks inside the box. It then plays the
 * "button" sound and returns 20, and returns 0 in every other case.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DC2
{
	public class C_KickBox : C_Kontrolka
	{
		public string grafika;
		public delegate void szablon_funkcji( int x = 0);
		public int parametr;
		public event szablon_funkcji funkcja;
		public C_KickBox( string nazwa_kontrolki, Vector2 pozycja_kontrolki, szablon_funkcji podpieta_funkcja, int parametr_funkcji = 0, bool dziala = true): 
			base( nazwa_kontrolki, pozycja_kontrolki)
		{
			sterowalna = true;
			// Wraps the given delegate's Invoke, so a null podpieta_funkcja fails here in the
			// constructor rather than on click.
			this.funkcja = new szablon_funkcji( podpieta_funkcja.Invoke);
			this.enabled = dziala;
			this.parametr = parametr_funkcji;
			this.wymiar.X = C_Zasoby.PobierzZasoby().Grafiki_Interface["kick/kick_0"].Width;
			this.wymiar.Y = C_Zasoby.PobierzZasoby().Grafiki_Interface["kick/kick_0"].Height;
		}
		public override void Narysuj( SpriteBatch spriteBatch, int fade)
		{
			if( !ukryta)
			{
				if( fokus && enabled)
				{
					spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface["kick/kick_1"], pozycja, new Color( fade, fade, fade, fade));
				}
				else spriteBatch.Draw( C_Zasoby.PobierzZasoby().Grafiki_Interface["kick/kick_0"], pozycja, new Color( fade, fade, fade, fade));
			}
		}
		public override int Obsluga( )
		{
			bool zawiera = false;

			// Hit test is inclusive on all edges: at X 100 with width 40, mouse X from 100 to 140
			// counts.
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
				// Enter fires whether or not the box is under the mouse, once per press, and
				// only while the box is enabled.
				if( enabled && (C_Klawiatura.PobierzKlawiature().Push( Keys.Enter) || (zawiera && C_Mysz.PobierzMysz().Klik( ( int) C_Mysz.PrzyciskMyszy.Lewy))))
				{
					C_Muzyka.PobierzMuzyke().OdtworzDzwiek( "button", 1f, 0f);
					funkcja( parametr);
					return 20;
				}
				return 0;
			}
			else  return 0;
		}
		/// <summary>
		/// The box keeps no animation state, so there is nothing to restore.
		/// </summary>
		public override void Reset( ) 
		{
		}
		/// <summary>
		/// Disabling both stops Obsluga from firing and makes Narysuj show "kick/kick_0" even with
		/// focus.
		/// </summary>
		public void Enabled( bool dziala )
		{
			this.enabled = dziala;
		}
	}
}
