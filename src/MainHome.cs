using UnityEngine;

/// <summary>
/// The home screen: starts a game at a difficulty, the day's deal, or the saved game.
/// </summary>
public class MainHome : MonoBehaviour
{
    public GameObject HomeUI;
    public GameObject continueButton;

    void Start()
    {
        continueButton.SetActive(Globals.Instance.savedGame.val);
    }

    public void PlayFadeHome()
    {
        HomeUI.GetComponent<CanvasGroupFade>().FadeIn();
    }

    public void Play(int difficulty)
    {
        Globals.Instance.currentDiff = (Globals.eDifficulty)difficulty;
        Globals.Instance.isDailyChallenge = false;
        StartNew();
    }

    /// <summary>
    /// Today's deal, as yyyymmdd, with all 52 cards dealt.
    /// </summary>
    public void PlayDaily()
    {
        Globals.Instance.currentDiff = Globals.eDifficulty.Hard;
        Globals.Instance.isDailyChallenge = true;
        Globals.Instance.selectedDay = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
        StartNew();
    }

    private void StartNew()
    {
        Globals.Instance.savedGame.val = false;
        Application.LoadLevel("Game");
    }

    public void Continue()
    {
        Application.LoadLevel("Game");
    }
}
