/*
 * Builds each scene's object tree by hand. Register stores prefab factories and scene builders
 * with SceneManager, and each builder makes its roots inactive, adds components, fills their
 * fields and child references, and only then activates the roots. The prefab fields Register sets
 * are read by the builders, so Register must run before any scene loads. Object names are what
 * Host addresses: buttons and toggles are clicked by these names, and texts print under them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: builds the scenes and prefabs as Unity would load them (inactive, inspector
/// fields set, then activated). Screen coordinates: y goes down from 0 at the top; above 0 is off screen.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each is null until Register has run.
    /// </summary>
    static GameObject cardPrefab, deckPrefab, colorHintPrefab, hintLabelPrefab, ask4RatePrefab;

    public static void Register()
    {
        cardPrefab = SceneManager.Prefab("Card", () =>
        {
            GameObject go = Node("Card", null, false);
            go.AddComponent<Image>();
            go.AddComponent<CardScript>();
            return go;
        });
        // The deck prefab has no deck script. GenerateBoard adds DeckStocking, DeckAs or DeckGame
        // to each copy and names it.
        deckPrefab = SceneManager.Prefab("Deck", () =>
        {
            GameObject go = Node("Deck", null, false);
            go.AddComponent<Image>();
            return go;
        });
        // Host recognises colour hints by this exact name: it prints them specially and does not
        // walk their children.
        colorHintPrefab = SceneManager.Prefab("colorhint", () => Node("colorhint", null, false));
        hintLabelPrefab = SceneManager.Prefab("hint_label", () =>
        {
            GameObject go = Node("hint_label", null, false);
            go.AddComponent<Image>();
            Label("txt", go, "");
            return go;
        });
        ask4RatePrefab = SceneManager.Prefab("Ask4Rate", () =>
        {
            GameObject go = Node("Ask4Rate", null, false);
            Ask4RateScript ask = go.AddComponent<Ask4RateScript>();
            ask.AskText = Label("txt_ask", go, "Do you enjoy %1s? Please rate it!");
            ask.never = Node("tgl_never", go).AddComponent<Toggle>();
            // The listener ignores the new value, so each change of the toggle, on or off, calls
            // NeverAgainClicked.
            ask.never.onValueChanged.AddListener(on => ask.NeverAgainClicked());
            Btn("btn_yes", go, ask.YesClicked);
            Btn("btn_no", go, ask.NoClicked);
            Btn("btn_rate_close", go, ask.CloseCliked);
            return go;
        });
        SceneManager.Register("Home", Home);
        SceneManager.Register("Game", Game);
        SceneManager.Register("Statistics", Statistics);
        SceneManager.Register("Settings", Settings);
    }

    /// <summary>
    /// Each node carries a RectTransform, and the parent is set before SetActive. A child made
    /// active follows its parent's state, and a root made with false stays off until Activate.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Node(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        Button b = Node(name, parent).AddComponent<Button>();
        if (onClick != null)
            b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// A panel's CanvasGroup is faded by the CanvasGroupFade beside it. Host treats alpha 0 as
    /// hidden, so a faded-out panel drops off the printed screen.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject go = Node(name, parent, active);
        go.AddComponent<CanvasGroup>();
        go.AddComponent<CanvasGroupFade>();
        return go;
    }

    static T Animated<T>(string name, GameObject parent) where T : Component, new()
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<T>();
    }

    // Every scene brings the Globals object; a second copy removes itself.
    static GameObject Globals()
    {
        GameObject go = Node("Globals", null, false);
        Globals g = go.AddComponent<Globals>();
        g.cardPrefab = cardPrefab;
        g.BGColor = new Color32(30, 110, 60, 255);
        go.AddComponent<AudioSource>();
        go.AddComponent<SoundEventManager>();
        AudioCollection a = go.AddComponent<AudioCollection>();
        a.sfx_menu_clic = new AudioClip("sfx_menu_clic", 0.2f);
        a.sfx_menu_back = new AudioClip("sfx_menu_back", 0.2f);
        a.sfx_game_move = new AudioClip("sfx_game_move", 0.2f);
        a.sfx_game_toAs = new AudioClip("sfx_game_toAs", 0.2f);
        return go;
    }

    /// <summary>
    /// Host's tap and drag build their events from EventSystem.current, so a scene with cards needs
    /// this object.
    /// </summary>
    static GameObject EventSystemNode()
    {
        GameObject go = Node("MainEventSystem", null, false);
        go.AddComponent<EventSystem>();
        return go;
    }

    /// <summary>
    /// Roots are switched on in argument order, so Globals and the event system come up before the
    /// canvases and the manager.
    /// </summary>
    static void Activate(params GameObject[] roots)
    {
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    static void Home()
    {
        GameObject globals = Globals(), events = EventSystemNode();
        GameObject canvas = Node("Canvas_Home", null, false);
        MainHome home = canvas.AddComponent<MainHome>();
        home.HomeUI = Panel("HomeUI", canvas, true);
        Label("txt_title", home.HomeUI, "FREECELL");
        // The difficulty buttons pass 0, 1 and 2, in easy, medium, hard order.
        Btn("btn_easy", home.HomeUI, () => home.Play(0));
        Btn("btn_medium", home.HomeUI, () => home.Play(1));
        Btn("btn_hard", home.HomeUI, () => home.Play(2));
        Btn("btn_daily", home.HomeUI, home.PlayDaily);
        home.continueButton = Btn("btn_continue", home.HomeUI, home.Continue).gameObject;
        Activate(globals, events, canvas);
    }

    static void Game()
    {
        GameObject globals = Globals(), events = EventSystemNode();

        GameObject background = Node("Canvas_Background", null, false);
        GameObject img = Node("img_pBackground", background);
        RawImage bg = img.AddComponent<RawImage>();
        img.AddComponent<TweenColor>();
        GameObject board = Node("Board", background);
        // The board sits 300 below the top edge, so the deck rows that GenerateBoard places at y 0
        // and -140 stay below 0 and pass Host's on-screen test.
        board.transform.localPosition = new Vector3(20, -300, 0);

        GameObject ui = Node("Canvas_UIs", null, false);
        InGameUIHandler h = ui.AddComponent<InGameUIHandler>();
        InGameUISetter s = ui.AddComponent<InGameUISetter>();
        h.UIEventSystem = events;
        h.HintColorPref = colorHintPrefab;
        h.hintTextPref = hintLabelPrefab;
        h.background = bg;
        h.sp_recto = new Sprite();

        h.InGameUI = Panel("InGameUI", ui, true);
        // These buttons get no listener here; they are handed to the InGameUISetter fields.
        s.Pause = Btn("btn_pause", h.InGameUI, null);
        s.Undo = Btn("btn_undo", h.InGameUI, null);
        s.Redo = Btn("btn_redo", h.InGameUI, null);
        s.Hint = Btn("btn_hint", h.InGameUI, null);
        s.ColorHint = Btn("btn_colorhint", h.InGameUI, null);
        h.scoreText = Label("txt_score", Node("pnl_score", h.InGameUI), "0");
        h.scoreText.gameObject.AddComponent<TextIncrementAnim>();
        h.moveText = Label("txt_moves", Node("pnl_moves", h.InGameUI), "0");
        h.timerText = Label("txt_time", Node("pnl_time", h.InGameUI), "00:00");
        h.hintText = Label("txt_hint", h.InGameUI, "");
        h.hintText.gameObject.AddComponent<GEAnim>();
        // Starts inactive, so Host prints no hint text until something activates it.
        h.hintText.gameObject.SetActive(false);
        h.pnl_button = Node("pnl_button", h.InGameUI);
        h.btn_close = Btn("btn_ribbon", h.pnl_button, null);
        // The ribbon starts at y 200, above the top edge, so Host hides it and its stats and
        // settings buttons until it is moved down toward -60.
        TweenPosition ribbon = Animated<TweenPosition>("ruban", h.InGameUI);
        ribbon.from = new Vector3(0, 200, 0);
        ribbon.to = new Vector3(0, -60, 0);
        ribbon.transform.localPosition = ribbon.from;
        h.ruban = (RectTransform)ribbon.transform;
        Btn("btn_stats", ribbon.gameObject, h.DisplayStats);
        Btn("btn_settings", ribbon.gameObject, h.DisplaySettings);
        h.imgDeco = Animated<TweenPosition>("img_deco", h.InGameUI);
        h.adfiller = (RectTransform)Node("adfiller", ui).transform;
        h.adfiller.sizeDelta = new Vector2(720, 50);

        // PauseUI and WinUI are built inactive, so neither they nor their buttons appear in Host
        // until activated.
        h.PauseUI = Panel("PauseUI", ui, false);
        h.img_bg = Animated<TweenColor>("img_pause", h.PauseUI);
        s.Resume = Btn("btn_resume", h.PauseUI, null);
        s.P_NewGame = Btn("btn_newgame", h.PauseUI, null);
        s.P_Replay = Btn("btn_replay", h.PauseUI, null);
        Btn("btn_home", h.PauseUI, h.LoadHome);

        h.WinUI = Panel("WinUI", ui, false);
        h.winScore = Label("txt_winScore", h.WinUI, "");
        h.newRecord = Label("txt_newRecord", h.WinUI, "NEW RECORD!");
        h.streakLabel = Label("txt_streak", h.WinUI, "");
        h.streakLabel.gameObject.SetActive(false);
        h.decoWin = Animated<TweenPosition>("img_decoWin", h.WinUI);
        s.W_NewGame = Btn("btn_win_newgame", h.WinUI, null);
        Btn("btn_win_home", h.WinUI, h.LoadHome);

        // The manager is built last: MainScript receives the rule with its board already set, plus
        // the deck and Ask4Rate prefabs.
        GameObject manager = Node("GameManager", null, false);
        MainScript ms = manager.AddComponent<MainScript>();
        Freecell rule = manager.AddComponent<Freecell>();
        rule.gameBoard = board.transform;
        ms.rule = rule;
        ms.deckPrefab = deckPrefab;
        ms.ask4RatePrefab = ask4RatePrefab;
        Activate(globals, events, background, ui, manager);
    }

    static void Statistics()
    {
        // Statistics and Settings make no Globals or event system of their own, only a single
        // root.
        GameObject root = Node("Statistics", null, false);
        StatisticScript st = root.AddComponent<StatisticScript>();
        // The array order is easy, medium, hard.
        st.difficulties = new Text[] { Label("txt_easy", root, ""), Label("txt_medium", root, ""), Label("txt_hard", root, "") };
        st.best = Label("txt_best", root, "");
        Btn("btn_stats_close", root, st.Close);
        Activate(root);
    }

    static void Settings()
    {
        GameObject root = Node("Settings", null, false);
        SettingsScript st = root.AddComponent<SettingsScript>();
        st.showMoves = Node("tgl_moves", root).AddComponent<Toggle>();
        st.showTime = Node("tgl_time", root).AddComponent<Toggle>();
        Btn("btn_settings_close", root, st.Close);
        Activate(root);
    }
}
