using Girls.Cards;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from a stopped program with no saved progress, on Home, the scenes registered as the
/// example does; the tests then play through the example's commands.
/// </summary>
public abstract class Play
{
    static Play()
    {
        Scenes.Register();
    }

    protected Play()
    {
        SceneManager.Reset();
        PlayerPrefs.DeleteAll();
        Application.LoadLevel("Home");
        SceneManager.Run(1f);
    }

    // The day's deal of the given day, at Hard, loaded as the Home buttons load a game.
    protected static void Deal(int day)
    {
        Globals.Instance.currentDiff = Globals.eDifficulty.Hard;
        Globals.Instance.isDailyChallenge = true;
        Globals.Instance.selectedDay = day;
        Globals.Instance.savedGame.val = false;
        Application.LoadLevel("Game");
        SceneManager.Run(1f);
    }

    protected static void Do(string command)
    {
        Assert.Null(Host.Do(command));
    }

    protected static string Text(string name)
    {
        Text text = Host.Find<Text>(name);
        return text == null ? null : text.text;
    }

    protected static string Top(string pile)
    {
        AbstractDeck d = Host.Deck(pile);
        return d.cards.Count == 0 ? "--" : Host.Label(d.GetLastCard());
    }

    protected static string Board()
    {
        string board = "";
        foreach (AbstractDeck d in Object.FindObjectsOfType<AbstractDeck>())
            board += d.name + ": " + Host.Cards(d) + "\n";
        return board;
    }

    // Arranges a position: moves the card, wherever it is, onto the top of the pile, with no rule applied.
    protected static void Put(string card, string pile)
    {
        foreach (AbstractDeck d in Object.FindObjectsOfType<AbstractDeck>())
            foreach (CardScript c in d.cards)
                if (Host.Label(c) == card)
                {
                    d.RemoveCard(c);
                    Host.Deck(pile).AddCard(c, false);
                    return;
                }
    }

    // Every card up but the king of spades, left alone in c1 for auto-play to finish the game at score 110.
    protected static void Win()
    {
        for (int suit = 0; suit < 4; suit++)
            for (int value = 0; value < 13; value++)
                Put("A23456789TJQK"[value] + "" + "CDHS"[suit], "a" + (suit + 1));
        Put("KS", "c1");
        InGameUIHandler.Instance.score = 100;
        SceneManager.Run(1f);
    }
}
