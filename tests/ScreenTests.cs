/*
 * Checks the screens around a game: returning Home, the statistics and settings panels opened from
 * the ribbon, the ribbon's opening delay, score and timer display, the board's offset, and the
 * smart-hint overlay. Each test begins on Home through Play, and most deal day 1 before pressing
 * buttons by name through Do.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : Play
{
    [Fact]
    public void BackToHomeLeavesHomeShownWithOneEventSystem()
    {
        Deal(1);
        Do("click btn_pause");
        Do("click btn_home");
        Do("wait 1");
        // After a second on Home, the game's canvases and manager are gone, and only one event
        // system remains.
        Assert.Null(GameObject.Find("Canvas_UIs"));
        Assert.Null(GameObject.Find("Canvas_Background"));
        Assert.Null(GameObject.Find("GameManager"));
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
        Assert.NotNull(Host.Find<Button>("btn_continue"));
    }

    [Fact]
    public void StatisticsOpenOverTheGameAndCloseBackToIt()
    {
        Deal(1);
        // Index 2 is the Hard slot, shown in txt_hard as "best 1234, streak 2".
        Globals.Instance.bestScore[2] = 1234;
        Globals.Instance.winning_streaks[2] = 2;
        Do("click btn_ribbon");
        Do("click btn_stats");
        Assert.Equal("best 1234, streak 2", Text("txt_hard"));
        // While statistics are open the pause button is hidden, and closing them brings it back.
        Assert.Null(Host.Find<Button>("btn_pause"));
        Do("click btn_stats_close");
        Assert.NotNull(Host.Find<Button>("btn_pause"));
    }

    [Fact]
    public void SettingsPauseTheGameAndHideTheMoves()
    {
        Deal(1);
        Do("click btn_ribbon");
        Do("click btn_settings");
        // The timer is read with settings open, and toggling an option must leave it unchanged.
        float time = InGameUIHandler.Instance._timer;
        Do("toggle tgl_moves");
        Assert.Equal(time, InGameUIHandler.Instance._timer);
        Do("click btn_settings_close");
        // With the moves option toggled off, txt_moves is no longer shown after closing, while the
        // time stays visible and the timer has moved on again.
        Assert.Null(Text("txt_moves"));
        Assert.NotNull(Text("txt_time"));
        Assert.True(InGameUIHandler.Instance._timer > time);
    }

    [Fact]
    public void TheRibbonOpensOnlyOnceTheGameHasStarted()
    {
        Globals.Instance.savedGame.val = false;
        Application.LoadLevel("Game");
        // The game is loaded without Deal, and the ribbon is pressed within its first 0.1 seconds.
        // Even after another second the stats button has not appeared, while later clicks open and
        // close the ribbon.
        SceneManager.Run(0.1f);
        Host.Find<Button>("btn_ribbon").onClick.Invoke();
        SceneManager.Run(1f);
        Assert.Null(Host.Find<Button>("btn_stats"));
        Do("click btn_ribbon");
        Assert.NotNull(Host.Find<Button>("btn_stats"));
        Do("click btn_ribbon");
        Assert.Null(Host.Find<Button>("btn_stats"));
    }

    [Fact]
    public void ScoreStaysAtZeroOrAboveTimerShowsMinutesAndTheBoardClearsTheBanner()
    {
        Deal(1);
        InGameUIHandler.Instance.score = 5;
        // 5 - 15 = -10, and the score text must show 0.
        InGameUIHandler.Instance.score -= 15;
        Assert.Equal("0", Text("txt_score"));
        // 125.5 seconds is 2 minutes and 5.5 seconds, shown as 02:05 with the half second dropped.
        InGameUIHandler.Instance.UpdateTimer(125.5f);
        Assert.Equal("02:05", Text("txt_time"));
        RectTransform board = (RectTransform)Object.FindObjectOfType<Girls.Cards.AbstractRule>().gameBoard;
        Assert.Equal(50 + 55, board.offsetMin.y);
    }

    [Fact]
    public void SmartHintOverlayReplacesTheColourHintAndGoesWithDestroyColorUI()
    {
        Deal(1);
        Do("click btn_colorhint");
        GameObject prefab = SceneManager.Prefab("overlay", () =>
        {
            GameObject go = new GameObject("overlay", typeof(RectTransform));
            // The prefab starts inactive and is only used as the template passed to CreateColorUI.
            go.SetActive(false);
            return go;
        });
        // The anchors (0, 0.5) to (1, 1) give the overlay the upper half of its parent, checked
        // below through anchorMin.y.
        InGameUIHandler.Instance.CreateColorUI(prefab, new Vector2(0, 0.5f), new Vector2(1, 1));
        SceneManager.Run(0.1f);
        // Creating the overlay removes the colour hint that btn_colorhint had shown.
        Assert.DoesNotContain("colour hint", Host.Screen());
        RectTransform overlay = (RectTransform)GameObject.Find("overlay").transform;
        Assert.Equal(0.5f, overlay.anchorMin.y);
        InGameUIHandler.Instance.DestroyColorUI();
        Assert.Null(GameObject.Find("overlay"));
    }
}
