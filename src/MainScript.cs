using System.Collections;
using System.Collections.Generic;
using Girls.Cards;
using UnityEngine;

/// <summary>
/// Runs a game: the deal or the saved game, moves, timer, undo and redo, hints, pause, new game and win.
/// </summary>
public class MainScript : MonoBehaviour
{
    public AbstractRule rule;
    public GameObject deckPrefab;
    public GameObject ask4RatePrefab;
    public bool paused = false;

    private int moves;
    private float timer;
    private List<GameState> states = new List<GameState>();
    private int currentState;
    private int hintIndex;

    void Start()
    {
        rule.GenerateBoard(deckPrefab, Globals.Instance.cardPrefab);
        // Leaves room under the board for the ad banner.
        ((RectTransform)rule.gameBoard).offsetMin = new Vector2(0, InGameUIHandler.Instance.GetMargin());
        if (Globals.Instance.savedGame.val)
        {
            rule.loadGame();
            StartCoroutine(StartRoutine(new GameState(rule)));
        }
        else
        {
            Deal();
        }
    }

    private void Deal()
    {
        rule.ParametricAssignation(Globals.Instance.currentDiff);
        GameState first = new GameState(rule);
        first.Save(true);
        StartCoroutine(StartRoutine(first));
    }

    IEnumerator StartRoutine(GameState first)
    {
        rule.started = false;
        InGameUIHandler.Instance.started = false;
        paused = false;
        hintIndex = 0;
        InGameUIHandler.Instance.NewGame();
        InGameUIHandler.Instance.score = 0;
        moves = 0;
        timer = 0;
        InGameUIHandler.Instance.UpdateMove(moves);
        InGameUIHandler.Instance.UpdateTimer(timer);
        yield return StartCoroutine(rule.DistribAnim());
        states.Clear();
        states.Add(first);
        currentState = 0;
        rule.started = true;
        InGameUIHandler.Instance.started = true;
        SaveState();
    }

    void Update()
    {
        if (!rule.started || paused)
        {
            return;
        }
        timer += Time.deltaTime;
        InGameUIHandler.Instance.UpdateTimer(timer);
        if (rule.asDecks.TrueForAll(d => d.cards.Count == 13))
        {
            Win();
        }
    }

    public void OnMove()
    {
        moves++;
        InGameUIHandler.Instance.UpdateMove(moves);
        InGameUIHandler.Instance.DestroyColorUI();
        hintIndex = 0;
        states.RemoveRange(currentState + 1, states.Count - currentState - 1);
        states.Add(new GameState(rule));
        currentState++;
        SaveState();
    }

    private void SaveState()
    {
        states[currentState].Save(false);
        Globals.Instance.savedGame.val = true;
    }

    private void LoadState()
    {
        SaveState();
        rule.loadGame();
    }

    public void PreviousState()
    {
        if (currentState > 0)
        {
            currentState--;
            LoadState();
        }
    }

    public void NextState()
    {
        if (currentState < states.Count - 1)
        {
            currentState++;
            LoadState();
        }
    }

    /// <summary>
    /// Plays the next hint in turn and shows "hint k of n"; the other ghosts are removed.
    /// </summary>
    public void AskHint()
    {
        List<HintScript> hints = rule.GetHints();
        if (hints.Count == 0)
        {
            InGameUIHandler.Instance.DisplayHint(false, false, 0, 0);
            return;
        }
        int k = hintIndex % hints.Count;
        for (int i = 0; i < hints.Count; i++)
        {
            if (i != k)
            {
                Destroy(hints[i].gameObject);
            }
        }
        hints[k].Play();
        hintIndex++;
        InGameUIHandler.Instance.DisplayHint(false, false, k + 1, hints.Count);
    }

    public void AskColorHint()
    {
        InGameUIHandler.Instance.DestroyColorUI();
        rule.DisplayColorHint();
    }

    public void PauseGame(bool pause)
    {
        paused = pause;
        if (pause)
        {
            InGameUIHandler.Instance.SwichToPause();
        }
        else
        {
            InGameUIHandler.Instance.SwitchToInGame();
        }
    }

    public void NewGame(bool fromWin, bool fromPause)
    {
        if (fromWin)
        {
            PluginScript.Instance.track("Game/Win/NewGame");
        }
        if (fromPause)
        {
            PluginScript.Instance.track("Game/Pause/NewGame");
        }
        rule.ResetBoard();
        // A new game is a new deal, not the day's deal again.
        Globals.Instance.isDailyChallenge = false;
        Deal();
    }

    public void Restart()
    {
        StartCoroutine(StartRoutine(rule.loadOriginalState()));
    }

    public void ResetRow()
    {
        Globals.Instance.gameInARow.val = 0;
    }

    private void Win()
    {
        rule.started = false;
        InGameUIHandler.Instance.started = false;
        Globals.Instance.savedGame.val = false;
        InGameUIHandler.Instance.SwitchToWin();
        // SetScore has already counted this win in the streak.
        Globals.Instance.gameInARow.val++;
        if (Globals.Instance.showAsk4Rate.val)
        {
            Instantiate(ask4RatePrefab).transform.SetParent(InGameUIHandler.Instance.transform);
        }
    }
}
