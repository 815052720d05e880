using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the CanvasGroup beside it in or out; a newer fade takes over from a running one.
/// </summary>
public class CanvasGroupFade : MonoBehaviour
{
    private const float duration = 0.3f;
    private int fades;

    public void FadeIn()
    {
        StartCoroutine(Fade(1f, ++fades));
    }

    public void FadeOut()
    {
        StartCoroutine(Fade(0f, ++fades));
    }

    IEnumerator Fade(float target, int fade)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        float start = group.alpha;
        for (float t = 0; t < duration && fade == fades; t += Time.deltaTime)
        {
            group.alpha = Mathf.Lerp(start, target, t / duration);
            yield return null;
        }
        if (fade == fades)
        {
            group.alpha = target;
        }
    }
}
