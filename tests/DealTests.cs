using UnityEngine;
using Xunit;

public class DealTests : Play
{
    [Fact]
    public void Deal1AtHardIsTheKnownDeal()
    {
        Globals.Instance.currentDiff = Globals.eDifficulty.Hard;
        Globals.Instance.isDailyChallenge = true;
        Globals.Instance.selectedDay = 1;
        Application.LoadLevel("Game");
        UnityEngine.SceneManagement.SceneManager.Run(0.5f);
        string row = "";
        for (int i = 1; i <= 8; i++)
            row += Host.Label(Host.Deck("c" + i).cards[0]) + " ";
        Assert.Equal("JD 2D 9H JC 5D 7H 7C 5H ", row);
    }
}
