using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from a stopped program with no saved progress, the scenes registered as the example does.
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

    protected static void Do(string command)
    {
        Assert.Null(Host.Do(command));
    }

    protected static string Top(string pile)
    {
        Girls.Cards.AbstractDeck d = Host.Deck(pile);
        return d.cards.Count == 0 ? "--" : Host.Label(d.GetLastCard());
    }
}
