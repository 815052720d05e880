using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The statistics screen over the game: best score and winning streak per difficulty, and the best overall.
/// </summary>
public class StatisticScript : MonoBehaviour
{
    public GameObject toHide;
    public Text[] difficulties;
    public Text best;

    void Start()
    {
        for (int i = 0; i < difficulties.Length; i++)
        {
            difficulties[i].text = "best " + Globals.Instance.bestScore[i] + ", streak " + Globals.Instance.winning_streaks[i];
        }
        best.text = Globals.Instance.globalBestScore.val.ToString();
    }

    public void Close()
    {
        toHide.SetActive(true);
        Destroy(gameObject);
    }
}
