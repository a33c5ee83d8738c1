using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
namespace Rummy.Tests
{
    public class TmScratch
    {
        readonly ITestOutputHelper o; public TmScratch(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Scratch()
        {
            const string W = "Dashboard/GameWindows/GameWindow(Clone)", Sel = "Dashboard/LobbyView/GameSelectionView";
            ApplicationModel.gameBoards = 0;
            using var g = new Game(intentData: "{\"username\":\"alice\",\"password\":\"alice123\"}");
            g.Until(() => Engine.Find(Sel + "/List/GameRow(Clone)") != null && PlayerPrefs.GetString("LATITUDE", "") != "", "lobby lists");
            Game.Wait(0.3f);
            g.Do("click " + Sel + "/List/GameRow(Clone)/Join"); Game.Wait(0.1f);
            g.Do("click Dashboard/Dialogs/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Engine.Find(W) != null, "w");
            g.Until(() => Engine.Find(W + "/HandArea/Hand").GetComponentsInChildren<CardProperty>().Length == 13, "deal", 25);
            Game.Wait(1f);
            g.Do("call " + W + " GameBoardView.reBuyDialog");
            Game.Wait(0.2f);
            g.Do("set Dashboard/Dialogs/DialogBuyIn/chips 5");
            g.Do("click Dashboard/Dialogs/DialogBuyIn/okButton");
            Engine.RunUntil(() => false, 2);
            o.WriteLine(g.Screen("Dashboard/Dialogs"));
            o.WriteLine(g.Screen(W + "/Dialogs"));
            o.WriteLine(string.Join("\n", Engine.Errors.Select(e => e.ToString())));
        }
    }
}
