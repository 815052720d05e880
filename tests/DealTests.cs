/*
 * Checks how the game deals and plays a position. Each test starts on Home through Play's
 * constructor, and most then deal day 1 at Hard with Deal. Put then arranges cards without
 * applying any rule, Do sends tap, drag, click and wait commands to the host, and the results are
 * read back through pile tops, Board snapshots, the score and on-screen texts. The piles are
 * addressed by name: c1 to c8, a1 to a4 and f1 to f4.
 */
using Girls.Cards;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DealTests : Play
{
    [Fact]
    public void TheDailyDealIsSeededByTheDayModuloAMillion()
    {
        // 1000001 leaves 1 modulo a million, so the assertion inside the loop requires both days
        // to deal exactly the same first row.
        foreach (int day in new[] { 1, 1000001 })
        {
            Deal(day);
            string row = "";
            for (int i = 1; i <= 8; i++)
                row += Host.Label(Host.Deck("c" + i).cards[0]) + " ";
            Assert.Equal("JD 2D 9H JC 5D 7H 7C 5H ", row);
        }
    }

    [Fact]
    public void MediumPutsTheAcesUpAndEasyTheTwosAndThreesToo()
    {
        Host.Find<UnityEngine.UI.Button>("btn_medium").onClick.Invoke();
        SceneManager.Run(0.1f);
        // With the four aces up, 48 cards remain for 8 columns, which gives the 6 per column
        // checked below.
        Assert.Equal("AC AD AH AS", Top("a1") + " " + Top("a2") + " " + Top("a3") + " " + Top("a4"));
        for (int i = 1; i <= 8; i++)
            Assert.Equal(6, Host.Deck("c" + i).cards.Count);

        // Going back through pause and home, then waiting a second, returns to Home so the Easy
        // button can be pressed.
        Do("click btn_pause");
        Do("click btn_home");
        Do("wait 1");
        Host.Find<UnityEngine.UI.Button>("btn_easy").onClick.Invoke();
        SceneManager.Run(0.1f);
        // Easy leaves aces, twos and threes up, so 52 - 12 = 40 cards remain, or 5 in each of the
        // 8 columns.
        Assert.Equal("3C 3D 3H 3S", Top("a1") + " " + Top("a2") + " " + Top("a3") + " " + Top("a4"));
        for (int i = 1; i <= 8; i++)
            Assert.Equal(5, Host.Deck("c" + i).cards.Count);
    }

    [Fact]
    public void TapPrefersFoundationThenColumnThenCellAndRefusesLongRuns()
    {
        Deal(1);
        Put("AH", "a1");
        Put("2H", "a1");
        Put("3H", "c2");
        Put("4C", "c1");
        // 3H could go onto 4C in c1 or onto 2H in a1, and the assertion requires the a1 pile to
        // win.
        Do("tap c2");
        Assert.Equal("3H", Top("a1"));
        Put("TH", "c4");
        // After 3H has left, 9C is on top of c2. It could go to a free f pile or onto TH in c4,
        // and the column is required.
        Do("tap c2");
        Assert.Equal("9C", Top("c4"));
        Do("tap c7");
        Assert.Equal("8C", Top("f1"));
        Put("6C", "f2");
        Put("3D", "f3");
        Put("7S", "f4");
        // With all four f piles now holding a card, the multi-card move from c4 is refused, c4
        // keeps TH 9C at its top, and the hint shows a limit of 1.
        Do("tap c4 7");
        Assert.Equal("TH 9C", Host.Cards(Host.Deck("c4")).Substring(18));
        Assert.Equal("You can only move 1 cards at once", Text("txt_hint"));
        Put("AD", "a2");
        Put("AC", "a3");
        Put("AS", "a4");
        Put("2C", "c5");
        int score = InGameUIHandler.Instance.score;
        // Besides the a piles, the tapped AD can only go red-on-black onto 2C in c5.
        Do("tap a2");
        // A tapped card comes down from its foundation for 15 and auto-play leaves it down.
        Assert.Equal("AD", Top("c5"));
        Assert.Equal(score - 5, InGameUIHandler.Instance.score);
    }

    [Fact]
    public void DragMovesValidRunsOnlyAndAFoundationCardComesDownFor15()
    {
        Deal(1);
        Put("5S", "c4");
        Put("7C", "c8");
        // 7C on c8 takes the run 6H 5S from c4, which alternates colour and goes down by one.
        Do("drag c4 6 c8");
        Assert.EndsWith("7C 6H 5S", Host.Cards(Host.Deck("c8")));
        // Board lists every pile, so a refused drag must leave all piles unchanged, not just the
        // two named ones.
        string before = Board();
        Do("drag c2 7 c3");
        Assert.Equal(before, Board());
        Put("AD", "a1");
        int score = InGameUIHandler.Instance.score;
        Do("drag a1 1 f1");
        // +10 for the move, -15 for leaving the foundation; auto-play leaves it down.
        Assert.Equal(score - 5, InGameUIHandler.Instance.score);
        Do("wait 2");
        Assert.Equal("AD", Top("f1"));
    }

    [Fact]
    public void AutoPlaySendsUpOnlyCardsAtMostOneAboveTheLowestFoundation()
    {
        Deal(1);
        int score = InGameUIHandler.Instance.score;
        Put("AC", "a1");
        Put("AD", "a2");
        Put("AH", "a3");
        Put("AS", "a4");
        Put("3D", "c1");
        Put("2C", "c2");
        // The lowest card on the a piles is an ace. 2C is one above it and goes up, while 3D is
        // two above and stays.
        SceneManager.Run(1f);
        Assert.Equal("2C", Top("a1"));
        Assert.Equal("3D", Top("c1"));
        // The score is read before the arrangement, so the +20 covers everything that happens from
        // the Puts through the second of play.
        Assert.Equal(score + 20, InGameUIHandler.Instance.score);
    }

    [Fact]
    public void HintPlaysAGhostButNotAKingThatIsItsWholeColumn()
    {
        Deal(1);
        // Straight after the day 1 deal no hint is found at all.
        Do("click btn_hint");
        Assert.Equal("Hint 0 of 0", Text("txt_hint"));
        Put("7C", "c8");
        Do("click btn_hint");
        Assert.Equal("Hint 1 of 1", Text("txt_hint"));
        // The only hint moves 6H onto the 7C just placed on c8.
        Assert.Equal("6H", Host.Cards(Object.FindObjectOfType<HintScript>().hintDeck));
        // Stacking these twelve cards on f1 with no rule empties other columns; the test relies on
        // this leaving c5 empty and KS as all of c6.
        foreach (string card in new[] { "5D", "AD", "JS", "4H", "8H", "6C", "7H", "QC", "AS", "AC", "2C", "3D" })
            Put(card, "f1");
        Put("KS", "c6");
        int score = InGameUIHandler.Instance.score;
        Assert.DoesNotContain(Object.FindObjectOfType<AbstractRule>().GetHints(), h => h.startDeck.name == "c6");
        // Checking a king against the empty column c5 scores nothing.
        Assert.Equal(score, InGameUIHandler.Instance.score);
    }

    [Fact]
    public void ColourHintListsWhatEachColumnTakesUntilTheNextMove()
    {
        Deal(1);
        foreach (string card in new[] { "5D", "AD", "JS", "4H", "8H", "6C" })
            Put(card, "f1");
        // The six cards moved to f1 empty c5, so the colour hint for c5 runs from a black king
        // downward.
        Do("click btn_colorhint");
        string screen = Host.Screen();
        Assert.Contains("colour hint c5: K(black) Q(red) J(black) 10(red) 9(black) 8(red) 7(black) 6(red) 5(black) 4(red) 3(black) 2(red) A(black)\n", screen);
        // The c1 list starts at 5(red) and alternates, which follows from a black six being the
        // top card of c1.
        Assert.Contains("colour hint c1: 5(red) 4(black) 3(red) 2(black) A(red)\n", screen);
        // Any move clears the colour hints from the screen.
        Do("tap c2");
        Assert.DoesNotContain("colour hint", Host.Screen());
    }
}
