using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings screen over the paused game: show or hide the moves and the time.
/// </summary>
public class SettingsScript : MonoBehaviour
{
    public GameObject toHide;
    public Toggle showMoves;
    public Toggle showTime;

    void Start()
    {
        showMoves.isOn = Globals.Instance.showMoves.val;
        showTime.isOn = Globals.Instance.showTime.val;
        showMoves.onValueChanged.AddListener(on =>
        {
            Globals.Instance.showMoves.val = on;
            InGameUIHandler.Instance.SetMoveUI();
        });
        showTime.onValueChanged.AddListener(on =>
        {
            Globals.Instance.showTime.val = on;
            InGameUIHandler.Instance.SetTimeUI();
        });
    }

    public void Close()
    {
        toHide.SetActive(true);
        GameObject.FindObjectOfType<MainScript>().paused = false;
        Destroy(gameObject);
    }
}
