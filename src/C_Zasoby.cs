/*
 * Holds the loaded game content, grouped by content folder. One instance keeps a C_Kontener per
 * folder for textures, sound effects and music. Each container is exposed both as a public field
 * and as a read-only property returning the same object. PobierzZasoby never creates the instance,
 * so the constructor must run with a ContentManager before any lookup.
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
    public sealed class C_Zasoby
    {
        public static C_Zasoby instance;
        public static C_Zasoby PobierzZasoby()
        {
            if (C_Zasoby.instance == null)
            {
                // Thrown when drawing or game code asks for resources before a C_Zasoby has been
                // constructed.
                throw new Exception("Niezainicjowano pojemnika na zasoby");
            }
            return C_Zasoby.instance;
        }
        public C_Zasoby(ContentManager content)
        {
            // The instance is published before the containers are assigned. Constructing a second
            // C_Zasoby replaces the shared instance.
            instance = this;
            // Each container gets the ContentManager and a folder prefix. Gfx_int/, for example,
            // backs Grafiki_Interface, which the animation and day controls use.
            grafiki = new C_Kontener<Texture2D>(content, "Gfx/");
            grafiki_interface = new C_Kontener<Texture2D>(content, "Gfx_int/");
            bts = new C_Kontener<Texture2D>(content, "Bts/");
            units = new C_Kontener<Texture2D>(content, "Units/");
            weapons = new C_Kontener<Texture2D>(content, "Weapons/");
            czcionki = new C_Kontener<Texture2D>(content, "Czcionki/");
            dzwieki = new C_Kontener<SoundEffect>(content, "Sfx/");
            muzyka = new C_Kontener<Song>(content, "Muzyka/");
        }
   
        public C_Kontener<Texture2D> grafiki;
        public C_Kontener<Texture2D> Grafiki
        {
            get { return grafiki; }
        }

        public C_Kontener<Texture2D> grafiki_interface;
        public C_Kontener<Texture2D> Grafiki_Interface
        {
            get { return grafiki_interface; }
        }
        
        public C_Kontener<Texture2D> bts; 
        public C_Kontener<Texture2D> Bts
        {
            get { return bts; }
        }   
        
        public C_Kontener<Texture2D> units;
        public C_Kontener<Texture2D> Units
        {
            get { return units; }
        }

        public C_Kontener<Texture2D> weapons;
        public C_Kontener<Texture2D> Weapons
        {
            get { return weapons; }
        }  
        
        public C_Kontener<Texture2D> czcionki;
        public C_Kontener<Texture2D> Czcionki
        {
            get { return czcionki; }
        }
        
        public C_Kontener<SoundEffect> dzwieki;
        public C_Kontener<SoundEffect> Dzwieki
        {
            get { return dzwieki; }
        }
        
        public C_Kontener<Song> muzyka;
        public C_Kontener<Song> Muzyka
        {
            get { return muzyka; }
        }

    }
}
