using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the number in the Text beside it up by an amount, over about a second.
/// </summary>
public class TextIncrementAnim : MonoBehaviour
{
    public void StartAnim(int amount)
    {
        StartCoroutine(Count(amount));
    }

    IEnumerator Count(int amount)
    {
        Text text = GetComponent<Text>();
        int start = int.Parse(text.text);
        for (float t = 0; t < 1f; t += Time.deltaTime)
        {
            text.text = (start + Mathf.FloorToInt(amount * t)).ToString();
            yield return null;
        }
        text.text = (start + amount).ToString();
    }
}
