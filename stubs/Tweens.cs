// Stand-in for the tween asset: TweenPosition and TweenColor move between from and to over time seconds,
// after delay. The duration is read when Play or PlayReverse is called, so a time of 0 lands at once.
using UnityEngine;
using UnityEngine.UI;

public abstract class Tween<T> : MonoBehaviour
{
    public T from;
    public T to;
    public float time = 0.5f;
    public float delay;
    private float factor, target, speed, startAt;
    private bool playing;

    public void Play() { Begin(1f); }
    public void PlayReverse() { Begin(0f); }

    private void Begin(float end)
    {
        target = end;
        speed = time > 0 ? 1f / time : float.MaxValue;
        startAt = Time.time + delay;
        playing = true;
    }

    void Update()
    {
        if (!playing || Time.time < startAt)
            return;
        float step = speed * Time.deltaTime;
        factor = Mathf.Clamp01(target > factor ? factor + step : factor - step);
        Apply(factor);
        playing = factor != target;
    }

    protected abstract void Apply(float f);
}

public class TweenPosition : Tween<Vector3>
{
    protected override void Apply(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenColor : Tween<Color>
{
    protected override void Apply(float f) { GetComponent<Graphic>().color = Color.Lerp(from, to, f); }
}
