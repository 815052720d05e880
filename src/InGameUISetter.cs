/*
 * Wires the in-game, pause and win buttons to the MainScript found in the scene when it starts, so
 * each click forwards to one of its methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameUISetter : MonoBehaviour
{
    /**
     * In game
     */
    [Header("Buttons In Game")]
    public Button Pause;
    public Button Undo;
    public Button Redo;
    public Button Hint;
    public Button ColorHint;

    /**
     * Pause
     */
    [Header("Button Pause")]
    public Button Resume;
    public Button P_NewGame;
    public Button P_Replay;

    /**
     * Win
     */
    [Header("Button Win")]
    public Button W_NewGame;

    // Use this for initialization
    void Start()
    {
        MainScript ms = GameObject.FindObjectOfType<MainScript>();

        // Pause and Resume call the same PauseGame, with true and false.
        Pause.onClick.AddListener(() => { ms.PauseGame(true); });
        Undo.onClick.AddListener(() => { ms.PreviousState(); });
        Redo.onClick.AddListener(() => { ms.NextState(); });
        Hint.onClick.AddListener(() => { ms.AskHint(); });
        ColorHint.onClick.AddListener(() => { ms.AskColorHint(); });

        // Pause buttons
        Resume.onClick.AddListener(() => { ms.PauseGame(false); });
        // P_NewGame has two listeners, invoked in the order added: NewGame(false, true) then
        // ResetRow, while the win panel's new game calls NewGame(true, false) without resetting
        // the row.
        P_NewGame.onClick.AddListener(() => { ms.NewGame(false, true); });
        P_NewGame.onClick.AddListener(() => { ms.ResetRow(); });
        P_Replay.onClick.AddListener(() => { ms.Restart(); });

        // Win buttons
        W_NewGame.onClick.AddListener(() => { ms.NewGame(true ,false); });
    }
}
