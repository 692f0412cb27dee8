/*
 * A background unit that draws one fixed sprite at its position minus the camera offset. Its
 * shadow is the same sprite drawn in black with alpha nasycenie, shifted sideways by an amount
 * that grows with the light angle and the sprite's screen height.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DC2
{
    class J_SlupBazy : DC2.C_Unit
    {
        public J_SlupBazy(Point pozycja_jenostki)
            : base(pozycja_jenostki)
        {
            // A pixel offset added to the position before the camera offset is subtracted, placing
            // the 222 px lift and 22 px left shift on screen.
            korekta_grafiki = new Vector2(-22, -222);
            typ = E_TypJednostki.ElementTla;
        }
        public override void Narysuj(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["slup//slup"], pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV(), Color.White);
        }
        public override void NarysujCienie(SpriteBatch spriteBatch, int kat, int nasycenie)
        {
            Vector2 poz = pozycja + korekta_grafiki - C_Potyczka.PobierzPotyczke().kamera.PozycjaV();
            // The shadow is moved left by tan(kat) * (screen y + sprite height). For example, kat
            // 45 gives tan 1, so at screen y 100 with a 250 px sprite the shift is 350 px.
            spriteBatch.Draw(C_Zasoby.PobierzZasoby().Units["slup//slup"],
                new Vector2(poz.X - (float)Math.Tan(MathHelper.ToRadians(kat)) * (poz.Y + (C_Zasoby.PobierzZasoby().Units["slup//slup"].Height)), poz.Y),
                new Color(0, 0, 0, nasycenie));
        }
    }
}
