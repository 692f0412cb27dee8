/*
 * Caches content loaded through an XNA ContentManager, keyed by name. The first request for a name
 * loads prefix + name and stores the result. Later requests return the stored object. The indexer
 * simply forwards to Zaladuj, so reading container["x"] may trigger a load.
 */
using Microsoft.Xna.Framework.Content;
using System.Collections;

namespace DC2
{
    public class C_Kontener<TTyp>
    {
        protected ContentManager content;
        protected Hashtable lista;

        protected string prefix;

        public C_Kontener(ContentManager content_gry, string prefix_folderu)
        {
            lista = new Hashtable();
            content = content_gry;
            prefix = prefix_folderu;
        }

        public C_Kontener(ContentManager content_gry) : this(content_gry, "") { }

        public TTyp Zaladuj(string nazwa)
        {
            if (!lista.ContainsKey(nazwa))
            {
                // The asset is stored under the bare name but loaded from prefix + name, so within
                // one container a name maps to exactly one loaded object.
                lista.Add(nazwa, content.Load<TTyp>(prefix + nazwa));
            }
            // Hashtable holds objects, so the stored value is cast back to TTyp on every read.
            return (TTyp)lista[nazwa];
        }

        public TTyp this[string nazwa]
        {
            get
            {
                return Zaladuj(nazwa);
            }
        }
    }
}
