/*
 * Tracks the mouse from frame to frame and draws an animated cursor on its position. OdswierzStan
 * must run once per update before Klik or Przeciaga are read, since both compare the states it
 * stores. The cursor's texture key is built from rodzaj and klatka, which the refresh also
 * advances.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



namespace DC2
{
	public class C_Mysz
	{
		public enum PrzyciskMyszy { Lewy = 0 }

		protected static C_Mysz instance;
		/// <summary>
		/// The state from the update just before the left button went down, used as the drag
		/// origin.
		/// </summary>
		private MouseState pres_stan;
		private MouseState stary_stan;
		private MouseState stan;
		public int rodzaj;
		public int klatka;
		private int skok;
		public bool widoczny;

		public static C_Mysz PobierzMysz()
		{
			if (instance == null) instance = new C_Mysz();

			return instance;
		}

		public C_Mysz()
		{
			// Any new instance replaces the shared one returned by PobierzMysz.
			instance = this;

			stan = new MouseState();
			stary_stan = new MouseState();
			pres_stan = new MouseState();
			rodzaj = 0;
			klatka = 0;
			skok = 0;

			widoczny = false;

		}

		public bool Przeciaga()
		{
			// Movement of more than 2 pixels on either axis counts as a drag, e.g. press at
			// (100,100) and now (103,100) gives true.
			if (Math.Abs(stan.X - pres_stan.X) <= 2 && Math.Abs(stan.Y - pres_stan.Y) <= 2) return false;

			return true;
		}

		public bool Klik(int przycisk)
		{
			// True only on the update where the button goes from pressed to released; 0 is left, 1
			// middle, 2 right, and other values give false.
			if (przycisk == 0 && stary_stan.LeftButton == ButtonState.Pressed && stan.LeftButton == ButtonState.Released) return true;
			if (przycisk == 1 && stary_stan.MiddleButton == ButtonState.Pressed && stan.MiddleButton == ButtonState.Released) return true;
			if (przycisk == 2 && stary_stan.RightButton == ButtonState.Pressed && stan.RightButton == ButtonState.Released) return true;
			return false;
		}

		public MouseState Stan()
		{
			return stan;
		}

		public MouseState PresStan()
		{
			return pres_stan;
		}

		public void UstawRodzaj(int nowy_rodzaj)
		{
			rodzaj = nowy_rodzaj;
			klatka = 0;
			skok = 0;
		}

		public void UstawKierunek(int kierunek)
		{
			rodzaj = 3;
			klatka = kierunek;
			skok = 0;
		}

		public void Narysuj(SpriteBatch spriteBatch)
		{
			if (widoczny == true)
			{
				// The texture is centred on the pointer by subtracting half its width and height.
				spriteBatch.Draw(C_Zasoby.PobierzZasoby().Grafiki_Interface["cursor/cursor_" + rodzaj + "_" + klatka], new Vector2(stan.X - 

					C_Zasoby.PobierzZasoby().Grafiki_Interface["cursor/cursor_" + rodzaj + "_" + klatka].Width / 2, stan.Y - 
					C_Zasoby.PobierzZasoby().Grafiki_Interface["cursor/cursor_" + rodzaj + "_" + klatka].Height / 2), Color.White);
			}
		}

		public void OdswierzStan()
		{
			stary_stan = stan;
			stan = Mouse.GetState();

			if (stary_stan.LeftButton == ButtonState.Released && stan.LeftButton == ButtonState.Pressed) pres_stan = stary_stan;
			skok++;
			// Every 7th refresh advances klatka; kinds 0, 1, 2, 4 and 5 return to kind 0 at frame
			// 3, so kind 0 loops through frames 0 to 2. Kind 3 returns to kind 0 after a single
			// step.
			if (skok == 7)
			{
				skok = 0;
				klatka++;
				if (rodzaj == 0 || rodzaj == 1 || rodzaj == 2 || rodzaj == 4 || rodzaj == 5)
				{
					if (klatka == 3) UstawRodzaj(0);
				}
				if (rodzaj == 3) UstawRodzaj(0);
			}
		}
	}


}
