/*
 * Draws strings as rows of per-character textures from the shared resource store, measures them
 * and wraps them into a box. Each character becomes a four-digit glyph number that, joined with a
 * font folder name, keys C_Zasoby.Czcionki, and Napisz, PodajDlugoscNapisu and
 * PodajWysokoscCzcionki all rely on that same key scheme and spacing. NapiszZawijajac splits text
 * into words, measures each with PodajDlugoscNapisu and then calls Napisz. One instance is created
 * lazily and reached through PobierzCzionki.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
	class C_Czcionka
	{
		public static C_Czcionka instance;

		/// <summary>
		/// Creates the shared instance on the first call and returns that same object afterwards.
		/// </summary>
		public static C_Czcionka PobierzCzionki( )
		{
			if( instance == null) instance = new C_Czcionka();
			return instance;
		}
		/// <summary>
		/// Draws left to right from pozycja, moving the pen by each glyph's width times skala plus
		/// one unscaled pixel; with no mask the colour is (fade, fade, fade, 0), otherwise the mask
		/// colour is dimmed by fade.
		/// </summary>
		public void Napisz( string rodzaj_czcionki, string tekst, float skala, Vector2 pozycja, SpriteBatch spriteBatch, int fade, int kolor_maski = -1) //gdy kolor_maski = -1 to nie nakladaj koloru maski
		{
			int i;
			string litera;
			Vector2 pp = pozycja;
			int r, g, b, a;
			for( int x = 0; x < tekst.Length; x++)
			{
				i = tekst[x];
				// Glyph number is the character code minus 30, so 'A' (65) becomes 35; codes of 30
				// or less fall back to glyph 1.
				i -= 30;
				if( i <= 0) i = 1;
				// PodajDlugoscNapisu uses the same limit of 123, so every glyph is measured as it
				// is drawn.
				if( i > 123) i = 1;
				// Left-pads to four digits: 35 becomes "035" then "0035", and 5 becomes "0005".
				litera = i.ToString();
				if( i < 10) litera = "0" + litera;
				if( i < 100) litera = "0" + litera;
				if( i < 1000) litera = "0" + litera;
				// At scale 1 the plain Draw overload is used; any other scale takes the overload
				// with a full-texture source rectangle and a uniform scale vector.
				if( skala == 1f)
				{
					if( kolor_maski == -1)
					{
						spriteBatch.Draw( C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera], pp, new Color( fade, fade, fade, 0));
						pp.X += C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Width + 1;
					}
					else
					{
						// Each mask channel is multiplied by fade/255 and truncated, e.g. R 200
						// with fade 128 gives 100.
						r = (int) (C_Core.PobierzCore().ZwrocKolor( kolor_maski).R * ( fade / 255f));
						g = (int) (C_Core.PobierzCore().ZwrocKolor( kolor_maski).G * ( fade / 255f));
						b = (int) (C_Core.PobierzCore().ZwrocKolor( kolor_maski).B * ( fade / 255f));
						a = (int) (C_Core.PobierzCore().ZwrocKolor( kolor_maski).A * ( fade / 255f));
						spriteBatch.Draw( C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera], pp, new Color( r, g, b, a));
						pp.X += C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Width + 1;
					}
				}
				else
				{
					if( kolor_maski == -1)
					{
						spriteBatch.Draw( C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera], pp, new Rectangle( 0, 0, C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Width, C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Height), new Color( fade, fade, fade, 0), 0, Vector2.Zero, new Vector2( skala, skala), SpriteEffects.None, 0f);
						pp.X += C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Width * skala + 1;
					}
					else
					{
						r = (int) (C_Core.PobierzCore().ZwrocKolor( kolor_maski).R * ( fade / 255f));
						g = (int) (C_Core.PobierzCore().ZwrocKolor( kolor_maski).G * ( fade / 255f));
						b = (int) (C_Core.PobierzCore().ZwrocKolor( kolor_maski).B * ( fade / 255f));
						a = (int) (C_Core.PobierzCore().ZwrocKolor( kolor_maski).A * ( fade / 255f));
						spriteBatch.Draw( C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera], pp, new Rectangle( 0, 0, C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Width, C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Height), new Color( r, g, b, a), 0, Vector2.Zero, new Vector2( skala, skala), SpriteEffects.None, 0f);
						pp.X += C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Width * skala + 1;
					}
				}
			}
		}
		/// <summary>
		/// Words are separated by single spaces, and a word wider than the whole box is skipped and
		/// never drawn.
		/// </summary>
		public void NapiszZawijajac( string rodzaj_czcionki, string tekst, float skala, Vector2 pozycja, Vector2 wymiary, SpriteBatch spriteBatch, int fade)
		{
			Vector2 pp = pozycja;
			var s = tekst.Split(' ');
			if( s.Length > 0)
			{
				for( int i = 0; i < s.Length; i++)
				{
					float n = PodajDlugoscNapisu( rodzaj_czcionki, s[i], skala);
					if( n <= wymiary.X)
					{
						// A word is drawn only if it fits in the space left on the current line,
						// e.g. box width 100 with the pen 70 in leaves 30, so a 40-wide word
						// wraps.
						if( n <= pozycja.X + wymiary.X - pp.X )
						{
							Napisz( rodzaj_czcionki, s[i], skala, pp, spriteBatch, fade, -1);
							// The pen moves by the word plus one space, so an empty word from
							// doubled spaces still leaves a gap.
							pp.X += PodajDlugoscNapisu( rodzaj_czcionki, s[i] + ' ', skala);
						}
						else
						{
							// Starts a new line one font height lower; drawing stops once that
							// line would cross the bottom edge, and only wrapped lines are checked
							// against it.
							pp.X = pozycja.X;
							pp.Y += PodajWysokoscCzcionki( rodzaj_czcionki, skala);
							if( pp.Y + PodajWysokoscCzcionki( rodzaj_czcionki, skala) > pozycja.Y + wymiary.Y) return;
							// Retries the same word on the fresh line, where it always fits
							// because it passed the box-width test above.
							i--;
						}
					}
				}
			}
		}
		public float PodajWysokoscCzcionki( string rodzaj_czcionki, float skala)
		{
			// Line height comes from glyph "0001", plus the same one-pixel gap used between
			// glyphs.
			return C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/0001"].Height * skala + 1f;
		}
		/// <summary>
		/// Sums exactly the advances Napisz adds, including the trailing one-pixel gap after the
		/// last glyph, so the result equals how far Napisz moves the pen.
		/// </summary>
		public float PodajDlugoscNapisu( string rodzaj_czcionki, string tekst, float skala)
		{
			int i;
			string litera;
			float l = 0;
			for( int x = 0; x < tekst.Length; x++)
			{
				i = tekst[x];
				i -= 30;
				if( i <= 0) i = 1;
				if( i > 123) i = 1;
				litera = i.ToString();
				if( i < 10) litera = "0" + litera;
				if( i < 100) litera = "0" + litera;
				if( i < 1000) litera = "0" + litera;
				l += C_Zasoby.PobierzZasoby().Czcionki[rodzaj_czcionki + "/" + litera].Width * skala + 1;
			}
			return l;
		}
	}
}
