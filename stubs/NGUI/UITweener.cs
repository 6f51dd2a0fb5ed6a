// Stand-in for NGUI's UITweener (base of the tweens: plays a 0..1 factor over duration after delay, in unscaled time)
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public int tweenGroup;

    private float factor;
    private bool forward = true;
    private bool playing;
    private float waited;

    public void Play(bool playForward)
    {
        forward = playForward;
        playing = true;
        waited = 0f;
    }

    // Back to the start of the current direction, shown at once.
    public void ResetToBeginning()
    {
        factor = forward ? 0f : 1f;
        OnUpdate(factor);
    }

    // Seconds left until a Play in that direction ends.
    internal float TimeLeft(bool playForward)
    {
        return delay + duration * (playForward ? 1f - factor : factor);
    }

    internal void SetDirection(bool playForward)
    {
        forward = playForward;
    }

    private void Update()
    {
        if (!playing) return;
        float dt = Time.unscaledDeltaTime;
        if (waited < delay)
        {
            waited += dt;
            return;
        }
        float step = duration > 0f ? dt / duration : 1f;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        OnUpdate(factor);
        if (factor == (forward ? 1f : 0f)) playing = false;
    }

    protected abstract void OnUpdate(float factor);
}
