using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;


namespace DC2
{
    /// <summary>
    /// Shared keyboard reader; OdswierzStan must be called once per frame, before controls read it,
    /// for Push to detect new presses.
    /// </summary>
    public class C_Klawiatura //singleton do obslugi klawiatury
    {
        protected static C_Klawiatura instance;

        KeyboardState stan; 
        KeyboardState old_stan;


        public static C_Klawiatura PobierzKlawiature() //pobiera instancje dostepu do klawiatury, tworzy instancje jesli nie znajdzie.
        {
            if (instance == null)
                instance = new C_Klawiatura();
            return instance;
        }

        public C_Klawiatura() //konstruktor - ustawia instancje, zeruje stany przyciskow.
        {
            // Creating a new object replaces the shared instance.
            instance = this;
            stan = new KeyboardState();
            old_stan = new KeyboardState();
        }

        public KeyboardState Stan() //pokazuje stan klawiatury.
        {
            return stan;
        }

        public void OdswierzStan() //aktualizuje stan klawiatury.
        {
            old_stan = stan;
            stan = Keyboard.GetState();
        }

        /// <summary>
        /// True only on the first frame of a press, when the key was up in the previous state and
        /// is down now.
        /// </summary>
        public bool Push(Keys przycisk) //sprawdza czy wcisniety dany przycisk
        {
           if (old_stan.IsKeyUp(przycisk) && stan.IsKeyDown(przycisk))
               return true;

           return false;
        }

    }
}
