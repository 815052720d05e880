/*
 * Drives the in-game canvas: it shows score, move count and timer, swaps between the play, pause
 * and win panels, shows hint text and hint overlays, and returns to Home or opens Statistics and
 * Settings by loading those scenes additively. A single animIsPlaying flag, set by WaitAnim and
 * FadeOut, blocks the pause, resume, home and ribbon toggles while a transition runs. Hint objects
 * built by either CreateColorUI overload are tracked in hintColorUIs so DestroyColorUI can remove
 * them before pausing, winning or showing stats. On a win, SetScore turns the elapsed time into a
 * bonus and records best scores and streaks in Globals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class InGameUIHandler : MonoBehaviour
{
    public GameObject UIEventSystem;

    public GameObject HintColorPref;
    public GameObject hintTextPref;
    private List<GameObject> hintColorUIs;

    public GameObject InGameUI;
    public GameObject PauseUI;
    public GameObject WinUI;

    public RectTransform ruban;
    public Button btn_close;
    public GameObject pnl_button;

    public Text hintText;
    public Text scoreText;
    public Text timerText;
    public Text moveText;
    public Text winScore;
    public Text newRecord;
    public TweenPosition decoWin;
    public TweenPosition imgDeco;

    public RectTransform adfiller;

    public RawImage background;
    public Sprite sp_recto;

    /**
     * Singleton
     */
    private static InGameUIHandler instance = null;
    /// <summary>
    /// Lazy lookup: returns the instance set in Awake, or finds one in the scene if it is accessed
    /// before Awake has run.
    /// </summary>
    public static InGameUIHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<InGameUIHandler>();
            }
            return instance;
        }
    }

    public bool started = false;
    private int _score;
    public float _timer;

    public int score
    {
        set
        {
            // Negative values clamp to zero, so assigning -5 stores 0 and the score text shows 0.
            _score = (value <= 0) ? 0 : value;
            InGameUIHandler.Instance.UpdateScore(_score);
        }
        get
        {
            return _score;
        }
    }

    public bool animIsPlaying = false;
    public TweenColor img_bg;
    public Text streakLabel;

	void Awake () {
        // A second handler removes itself and its GameObject, so only the first one stays as the
        // singleton.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        hintColorUIs = new List<GameObject>();

        SetMoveUI();
        SetTimeUI();
    }

    public void NewGame()
    {
        PauseUI.SetActive(false);
        WinUI.SetActive(false);
        InGameUI.SetActive(true);
        hintText.gameObject.SetActive(false);

        TweenPosition tp = ruban.GetComponent<TweenPosition>();
        // The tween's time is set to 0 only while reverse play starts and is then restored, so
        // later ShowUI and HideUI calls run at the normal duration.
        float t = tp.time;
        tp.time = 0;
        ruban.GetComponent<TweenPosition>().PlayReverse();
        tp.time = t;

        // A mirrored close button goes with the hidden ribbon; ShowUI and HideUI swap the scale
        // and the listener back and forth, removing old listeners so one click calls exactly one
        // of them.
        btn_close.transform.localScale = new Vector3(-1,1,1);
        btn_close.onClick.RemoveAllListeners();
        btn_close.onClick.AddListener(() => { ShowUI(); });

        SetBackground();
        InGameUI.GetComponent<CanvasGroupFade>().FadeIn();
    }

    public void UpdateScore(int s)
    {
        scoreText.text = s.ToString();
    }

    public void UpdateMove(int m)
    {
        moveText.text = m.ToString();
    }

    public void UpdateTimer(float t)
    {
        timerText.text = FormatSeconds(t, false);
        _timer = t;
    }

    public void DisplayHint(bool draw, bool emptyDeck, int i = 0, int of = 0)
    {
        hintText.gameObject.SetActive(true);
        // Draw takes priority over emptyDeck; otherwise i and of fill the moves hint, e.g. 2 and 5
        // replace %1s and %2s.
        if (draw)
            hintText.text = TextManager.translate["res_draw_hint"];
        else if (emptyDeck)
            hintText.text = TextManager.translate["res_stock_hint"];
        else
            hintText.text = TextManager.translate["res_moves_hint"].Replace("%1s", i.ToString()).Replace("%2s", of.ToString());

        hintText.color = Color.white;
        hintText.GetComponent<GEAnim>().MoveOut();
    }

    public void DisplayText(string t)
    {
        hintText.gameObject.SetActive(true);
        hintText.text = t;
        hintText.color = Color.white;
        hintText.GetComponent<GEAnim>().MoveOut();
    }

    public void SwichToPause()
    {
        if (animIsPlaying)
            return;

        // Clears the hint overlays before the pause panel fades in from alpha 0.
        DestroyColorUI();
        PauseUI.GetComponent<CanvasGroup>().alpha = 0;
        PluginScript.Instance.track("Game/Pause/");
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, 0f);
        InGameUI.SetActive(false);
        PauseUI.SetActive(true);
        img_bg.delay = 0;

        PauseUI.GetComponent<CanvasGroupFade>().FadeIn();
        imgDeco.PlayReverse();
        // Locks the other transitions for half a second while the fades play.
        StartCoroutine(WaitAnim(.5f));
    }

    public void SwitchToInGame()
    {
        if (animIsPlaying)
            return;

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, 0f);
        img_bg.delay = .6f;
        PauseUI.GetComponent<CanvasGroupFade>().FadeOut();
        imgDeco.Play();
        // PauseUI is deactivated only after the half-second lock ends, which lets its fade-out
        // finish.
        StartCoroutine(WaitAnim(.5f, PauseUI));

        InGameUI.SetActive(true);
    }

    public void SwitchToWin()
    {
        DestroyColorUI();
        SetScore();
        WinUI.SetActive(true);
        WinUI.GetComponent<CanvasGroupFade>().FadeIn();
        InGameUI.GetComponent<CanvasGroupFade>().FadeOut();
    }

    public void LoadHome()
    {
        if (animIsPlaying)
            return;

        PluginScript.Instance.hidePub(0);
        // Whether the win panel is active decides which panel fades out and which analytics path
        // is tracked; only the win path also tweens the background color.
        if (WinUI.activeSelf)
        {
            PluginScript.Instance.track("Game/Win/BackToHome");
            TweenColor tc = background.GetComponent<TweenColor>();
            tc.from = Globals.Instance.BGColor;
            tc.to = new Color32(198, 255, 86, 255);
            tc.Play();
            StartCoroutine(FadeOut(WinUI.GetComponent<CanvasGroupFade>()));
            decoWin.PlayReverse();
        }
        else
        {
            PluginScript.Instance.track("Game/Pause/BackToHome");
            StartCoroutine(FadeOut(PauseUI.GetComponent<CanvasGroupFade>()));
        }
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, 0f);
    }

    IEnumerator FadeOut(CanvasGroupFade ui)
    {
        // FadeOut keeps animIsPlaying set from here until Home is loaded and the extra event
        // systems are removed.
        float t = Time.timeSinceLevelLoad;
        animIsPlaying = true;

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_back, 0f);
        Destroy(GameObject.Find("GameManager"));
        ui.FadeOut();
        // After the rename, the cleanup below no longer spares this event system: once Home adds
        // its own, every event system not named MainEventSystem is destroyed.
        GameObject.Find("MainEventSystem").name = "e";

        yield return Application.LoadLevelAdditiveAsync("Home");

        Destroy(GameObject.Find("img_pBackground"));
        float sec = Time.timeSinceLevelLoad;

        // Keeps the transition at least one second long: if loading took 0.3 s, the Home UI is
        // hidden and the coroutine waits 0.7 s more before PlayFadeHome.
        if(sec - t < 1)
        {
            GameObject.FindObjectOfType<MainHome>().HomeUI.GetComponent<CanvasGroup>().alpha = 0;
            yield return new WaitForSeconds(1 - ( sec - t ));
        }

        GameObject.FindObjectOfType<MainHome>().PlayFadeHome();

        EventSystem[] es = GameObject.FindObjectsOfType<EventSystem>();
        if(es.Length > 1)
        {
            foreach(var e in es)
            {
                if (e.name != "MainEventSystem")
                    GameObject.DestroyImmediate(e.gameObject);
            }
        }
        EventSystem.current = GameObject.FindObjectOfType<EventSystem>();
        animIsPlaying = false;
        // The game canvases are destroyed last, after control has passed to the Home scene's event
        // system.
        Destroy(GameObject.Find("Canvas_UIs"));
        Destroy(GameObject.Find("Canvas_Background"));
    }

    public float GetMargin()
    {
        // Height of the ad filler area plus a fixed gap of 55.
        return adfiller.rect.height + 55;
    }

    public void DisplayStats()
    {
        DestroyColorUI();
        StartCoroutine(waitForStats());
    }

    IEnumerator waitForStats()
    {
        yield return Application.LoadLevelAdditiveAsync("Statistics");
        // Once the Statistics scene has finished loading, it is handed InGameUI through toHide,
        // and only then is the game UI turned off.
        GameObject.FindObjectOfType<StatisticScript>().toHide = InGameUI;
        InGameUI.SetActive(false);
    }

    public void DisplaySettings()
    {
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, 0f);
        StartCoroutine(waitForSettings());
    }

    IEnumerator waitForSettings()
    {
        PluginScript.Instance.track("Game/Settings/");
        yield return Application.LoadLevelAdditiveAsync("Settings");
        GameObject.FindObjectOfType<SettingsScript>().toHide = InGameUI;
        // The MainScript is also marked paused while Settings is open.
        GameObject.FindObjectOfType<MainScript>().paused = true;
        InGameUI.SetActive(false);
    }

    string FormatSeconds(float elapsed, bool withHundredths)
    {
        // Works in whole hundredths: 125.5 s gives c = 12550, minutes 2, seconds 5 and hundredths
        // 50, shown as 02:05 without hundredths.
        int c = (int)(elapsed * 100.0f);
        int minutes = c / 6000;
        int seconds = (c % 6000) / 100;
        int hundredths = (c % 100);
        if (withHundredths)
            return System.String.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, hundredths);
        else
            return System.String.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public void ShowUI()
    {
        // The ribbon cannot open before started is set or during a locked transition.
        if (animIsPlaying || !started)
            return;

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, 0f);
        StartCoroutine(WaitAnim(.5f));
        ruban.GetComponent<TweenPosition>().Play();
        btn_close.transform.localScale = Vector3.one;
        btn_close.onClick.RemoveAllListeners();
        btn_close.onClick.AddListener(() => { HideUI(); });
    }

    public void HideUI()
    {
        if (animIsPlaying)
            return;

        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, 0f);
        StartCoroutine(WaitAnim(.5f));
        ruban.GetComponent<TweenPosition>().PlayReverse();
        btn_close.transform.localScale = new Vector3(-1, 1, 1);
        btn_close.onClick.RemoveAllListeners();
        btn_close.onClick.AddListener(() => { ShowUI(); });
    }

    public void SetBackground()
    {
        background.color = Globals.Instance.BGColor;
    }

    public void SetMoveUI()
    {
        moveText.transform.parent.gameObject.SetActive(Globals.Instance.showMoves.val);
    }

    public void SetTimeUI()
    {
        timerText.transform.parent.gameObject.SetActive(Globals.Instance.showTime.val);
    }

    /**
     * For "simple hint"
     */
    public void CreateColorUI(Vector3 pos, List<string> hints, CardScript.eColor startingColor = CardScript.eColor.Heart, bool altColor = false)
    {
        GameObject go = Instantiate(HintColorPref);
        go.transform.SetParent(transform);
        go.transform.position = pos;
        go.transform.localScale = Vector3.one;
        go.transform.SetAsFirstSibling();
        GameObject hintGO;
        int c = 0;
        // With altColor, a Diamond or Heart start makes the first text black and any other start
        // color makes it red; the colors then alternate per hint.
        if(altColor)
        {
            if(startingColor == CardScript.eColor.Diamond || startingColor == CardScript.eColor.Heart)
            {
                c = 1;
            }
            else
            {
                c = 0;
            }
        }
        foreach(string s in hints)
        {
            hintGO = Instantiate(hintTextPref);
            hintGO.transform.SetParent(go.transform);
            Text txt = hintGO.GetComponentInChildren<Text>();
            // IndexOf returns the first match, so the recto sprite goes on the item whose string
            // first occurs at the last position; if the final string is repeated earlier, no item
            // gets it.
            if (hints.IndexOf(s) == hints.Count - 1)
            {
                hintGO.GetComponent<Image>().sprite = sp_recto;
            }
            hintGO.transform.localScale = Vector3.one;
            txt.text = s;
            if (altColor)
            {
                txt.color = c == 0 ? Color.red : Color.black;
                c = (c + 1) % 2;
            }
            else
            {
                txt.color = Color.black;
            }
        }
        hintColorUIs.Add(go);
    }

    public void DestroyColorUI()
    {
        if (hintColorUIs.Count > 0)
        {
            // Destroys every tracked hint object, then clears the list so the next call starts
            // empty.
            for (int i = hintColorUIs.Count -1 ; i >= 0; --i)
            {
                Destroy(hintColorUIs[i]);
            }
            hintColorUIs.Clear();
        }
    }

    /**
     * For "smart hint"
     */
    public void CreateColorUI(GameObject prefab, Vector2 amin, Vector2 amax)
    {
        // Removes the earlier hint objects before the overlay is placed.
        DestroyColorUI();
        GameObject go = Instantiate(prefab);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.SetParent(transform);
        rect.localScale = Vector3.one;
        rect.anchorMin = amin;
        rect.anchorMax = amax;
        // Zero offsets make the overlay fill exactly the rectangle between amin and amax on its
        // parent.
        rect.anchoredPosition = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        hintColorUIs.Add(go);
    }

    /// <summary>
    /// Holds animIsPlaying for s seconds, then optionally deactivates g, which is used to hide
    /// PauseUI after its fade-out.
    /// </summary>
    IEnumerator WaitAnim(float s, GameObject g = null)
    {
        animIsPlaying = true;
        yield return new WaitForSeconds(s);
        animIsPlaying = false;
        if(g != null)
            g.SetActive(false);
    }

    private void SetScore()
    {
        // The bonus is a difficulty constant divided by the elapsed seconds, rounded up: on Medium
        // after 100 s it is 350000 / 100 = 3500, added to the current score.
        float time = 100000f;
        int diff = 0;
        switch(Globals.Instance.currentDiff)
        {
            case Globals.eDifficulty.Easy:
                time = 150000;
                diff = 0;
                break;

            case Globals.eDifficulty.Medium:
                time = 350000f;
                diff = 1;
                break;

            case Globals.eDifficulty.Hard:
                time = 700000f;
                diff = 2;
                break;
        }
        // The bonus count-up animation runs only when more than 30 seconds have passed.
        if(_timer > 30f)
        {
            scoreText.GetComponent<TextIncrementAnim>().StartAnim(Mathf.CeilToInt(time / _timer));
        }

        int s = (score + Mathf.CeilToInt(time / _timer));
        // Each best value is replaced when the new total is higher or when nothing is stored yet
        // (0); the same rule applies to the per-difficulty arrays and to the Easy, Medium and Hard
        // scores below.
        if (Globals.Instance.globalBestScore.val < s || Globals.Instance.globalBestScore.val == 0)
        {
            Globals.Instance.globalBestScore.val = s;
        }
        Debug.Log(s);
        newRecord.enabled = false;
        winScore.text = TextManager.translate["res_score_"].Replace("%2s",s.ToString()).ToUpper();
        if (Globals.Instance.bestScore[diff] < s || Globals.Instance.bestScore[diff] == 0)
        {
            Globals.Instance.bestScore[diff] = s;
            newRecord.enabled = true;
        }
        if (Globals.Instance.winning_streaks[diff] < Globals.Instance.gameInARow.val + 1 || Globals.Instance.winning_streaks[diff] == 0)
        {
            // The stored streak counts this win, so a gameInARow of 4 records 5, and it is never
            // less than 1.
            Globals.Instance.winning_streaks[diff] = Mathf.Max(1, Globals.Instance.gameInARow.val + 1);
        }
        streakLabel.gameObject.SetActive(true);
        StartCoroutine(waitForLabel(diff));

        switch (Globals.Instance.currentDiff)
        {
            case Globals.eDifficulty.Easy:
                if (Globals.Instance.EasyScore.val < s || Globals.Instance.EasyScore.val == 0)
                    Globals.Instance.EasyScore.val = s;
                break;

            case Globals.eDifficulty.Medium:
                if (Globals.Instance.MediumScore.val < s || Globals.Instance.MediumScore.val == 0)
                    Globals.Instance.MediumScore.val = s;
                break;

            case Globals.eDifficulty.Hard:
                if (Globals.Instance.HardScore.val < s || Globals.Instance.HardScore.val == 0)
                    Globals.Instance.HardScore.val = s;
                break;
        }
    }

    IEnumerator waitForLabel(int i)
    {
        // The streak text is written at the end of the frame, after the label was activated.
        yield return new WaitForEndOfFrame();
        streakLabel.text = TextManager.translate["res_winning_streak"].Replace("%1s", Globals.Instance.winning_streaks[i].ToString());
    }
}
