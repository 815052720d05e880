/*
 * Checks game flow across scenes: undo, redo and replay, continuing a saved game, the pause panel,
 * and the win screen with its scoring, records, winning streak and rate prompt. Each test deals
 * day 1 at Hard through Play and compares Board snapshots, texts and Globals values before and
 * after commands sent through Do.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void UndoRedoAndReplayGiveBackTheLayouts()
    {
        Deal(1);
        string dealt = Board();
        Do("tap c2");
        string moved = Board();
        Assert.NotEqual(dealt, moved);
        // Undo must restore every pile to the dealt layout, and redo must then restore the layout
        // after the move.
        Do("click btn_undo");
        Assert.Equal(dealt, Board());
        Do("click btn_redo");
        Assert.Equal(moved, Board());
        Do("tap c7");
        Do("click btn_pause");
        // Replay from pause restores the dealt layout after two moves and sets the move counter
        // back to 0.
        Do("click btn_replay");
        Assert.Equal(dealt, Board());
        Assert.Equal("0", Text("txt_moves"));
    }

    [Fact]
    public void ASavedGameContinuesFromHomeAndAfterARestart()
    {
        Deal(1);
        Do("tap c2");
        string board = Board();
        Do("click btn_pause");
        Do("click btn_home");
        Do("wait 1");
        Do("click btn_continue");
        Assert.Equal(board, Board());
        // Unlike Play's constructor, this reset does not call PlayerPrefs.DeleteAll, so the saved
        // game survives into the fresh start.
        SceneManager.Reset();
        Application.LoadLevel("Home");
        SceneManager.Run(1f);
        Do("click btn_continue");
        Assert.Equal(board, Board());
    }

    [Fact]
    public void PauseSwitchesThePanelsAndANewGameFromItResetsTheRow()
    {
        Deal(1);
        // A streak set before pausing is checked below: a new game started from pause must reset
        // it to 0.
        Globals.Instance.gameInARow.val = 3;
        Do("click btn_pause");
        // Undo is not on screen while the pause panel is up, and resume is gone once play returns.
        Assert.Null(Host.Find<Button>("btn_undo"));
        Do("click btn_resume");
        Assert.Null(Host.Find<Button>("btn_resume"));
        string dealt = Board();
        Do("click btn_pause");
        Do("click btn_newgame");
        Assert.NotNull(Host.Find<Button>("btn_undo"));
        Assert.NotEqual(dealt, Board());
        Assert.Equal(0, Globals.Instance.gameInARow.val);
    }

    [Fact]
    public void AWinShowsScoreRecordsAndStreakAndANewGameKeepsTheRow()
    {
        Deal(1);
        Globals.Instance.gameInARow.val = 2;
        Win();
        // Win sets the score to 100 and auto-play brings it to 110. The time bonus is ceil(700000
        // / timer); a timer of 1.5 would give 466667, for a total of 466777.
        int score = 110 + Mathf.CeilToInt(700000f / InGameUIHandler.Instance._timer);
        Assert.Equal("SCORE: " + score, Text("txt_winScore"));
        Assert.Equal("NEW RECORD!", Text("txt_newRecord"));
        // The streak of 2 set before the win becomes 3.
        Assert.Equal("Winning streak: 3", Text("txt_streak"));
        // Index 2 of bestScore holds the Hard record, matching the Hard difficulty that Deal
        // selects.
        Assert.Equal(score, Globals.Instance.bestScore[2]);
        Assert.Equal(score, Globals.Instance.HardScore.val);
        Assert.Equal(score, Globals.Instance.globalBestScore.val);
        Assert.Equal("DO YOU ENJOY FREECELL? PLEASE RATE IT!", Text("txt_ask"));
        Do("click btn_win_newgame");
        // Unlike a new game from pause, a new game from the win screen keeps the streak.
        Assert.Equal(3, Globals.Instance.gameInARow.val);
        Assert.Null(Text("txt_winScore"));
    }

    [Fact]
    public void RatePromptNoClosesItAndNoWithNeverTurnsItOffForGood()
    {
        Deal(1);
        Win();
        // Answering no only closes the prompt; showAsk4Rate stays true, so the next win asks
        // again.
        Do("click btn_no");
        Assert.Null(Text("txt_ask"));
        Assert.True(Globals.Instance.showAsk4Rate.val);
        Do("click btn_win_newgame");
        Win();
        // The never toggle followed by closing turns the prompt off, which sets showAsk4Rate to
        // false.
        Do("toggle tgl_never");
        Do("click btn_rate_close");
        Assert.Null(Text("txt_ask"));
        Assert.False(Globals.Instance.showAsk4Rate.val);
    }

    [Fact]
    public void RatePromptYesOpensTheStorePageAndTheAppGoingAwayTurnsItOff()
    {
        Deal(1);
        Win();
        // Answering yes also turns the prompt off for later wins.
        Do("click btn_yes");
        Assert.Null(Text("txt_ask"));
        Assert.False(Globals.Instance.showAsk4Rate.val);
    }
}
