using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace DC2.Tests
{
    /// <summary>
    /// The jobs of the menu, the lobby and the skirmish, one after another in one game, as a
    /// player goes through them: the host runs in this process on 127.0.0.1:8888, the second
    /// player is a GraczTcp.
    /// </summary>
    [Collection("Gra")]
    [TestCaseOrderer("DC2.Tests.PoNazwie", "DC2.Tests")]
    public class GraTests
    {
        static GraczTcp gosc;
        readonly GraFixture f;
        Game1 gra { get { return f.gra; } }
        C_Potyczka potyczka { get { return C_Potyczka.PobierzPotyczke(); } }

        public GraTests(GraFixture fixture)
        {
            f = fixture;
        }

        string[] Czat()
        {
            return Refleksja.Pole<Array>(f.Kontrolka("server", "chat"), "wpisy").Cast<object>().Select(w => Refleksja.Pole<string>(w, "tresc")).ToArray();
        }

        [Fact]
        public void A01_LoadingScreenLeadsToMainMenuAndMultiplayerOpensNet()
        {
            f.Czekaj(() => gra.menu.aktualnyekran == "glowne", 2000, "glowne");
            Assert.True(C_Mysz.PobierzMysz().widoczny);
            C_Core.PobierzCore().Obsluga_menu(1);
            Assert.Equal("net", gra.menu.aktualnyekran);
            C_Core.PobierzCore().Obsluga_menu(4);
            Assert.Equal("glowne", gra.menu.aktualnyekran);
            C_Core.PobierzCore().Obsluga_menu(1);
        }

        [Fact]
        public void A02_ActAsServerNeedsNickThenHostJoinsItsOwnLobby()
        {
            C_TextBox nick = (C_TextBox)f.Kontrolka("net", "nick");
            nick.napis = "";
            C_Core.PobierzCore().Obsluga_menu(5);
            Assert.Equal("net", gra.menu.aktualnyekran);
            Assert.False(C_Siec.PobierzSiec().czy_serwer);

            nick.napis = "host";
            C_Core.PobierzCore().Obsluga_menu(5);
            Assert.Equal("server", gra.menu.aktualnyekran);
            f.Czekaj(() => !f.Kontrolka("server", "slot0").ukryta && ((C_Label)f.Kontrolka("server", "nick0")).napis == "host", 600, "own slot");
            Assert.Equal(0, C_Siec.PobierzSiec().klient.moj_indeks);
        }

        [Fact]
        public void A03_SecondPlayerJoinsGetsItsSlotAndSynchronizes()
        {
            gosc = new GraczTcp("gosc");
            f.Czekaj(() => gosc.Sterowanie("ACCEPT#" + gra.ustawienia.wersja) && gosc.indeks == 1, 600, "accept");
            f.Czekaj(() => !f.Kontrolka("server", "slot1").ukryta && ((C_Label)f.Kontrolka("server", "nick1")).napis == "gosc", 600, "guest slot " + string.Join("|", gosc.sterowanie) + " / " + string.Join("|", gosc.rozkazy) + " / " + string.Join("|", Czat()));
            Assert.Contains(Czat(), l => l.Contains("gosc join game"));
            Assert.False(f.Kontrolka("server", "procent1").ukryta);

            gosc.Rozkaz("MENU#SYNCH#100#");
            gosc.Rozkaz("MENU#SYNCHEND#");
            f.Czekaj(() => f.Kontrolka("server", "procent1").ukryta, 600, "synch end");
            Assert.Equal("100%", ((C_Label)f.Kontrolka("server", "procent1")).napis);
        }
    }
}
