// Stand-in for NGUI's UIPlayTween (plays the tweens of its tweenGroup on its object and children, then runs onFinished)
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    // A group with no tweens here still takes this long, as a short UI animation would.
    private const float EmptyGroupTime = 0.3f;

    public int tweenGroup;
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool playing;
    private float timeLeft;

    // Starts the group's tweens; onFinished runs from a later frame's Update, never from here.
    // Playing again before the end starts the wait anew.
    public void Play(bool forward)
    {
        timeLeft = 0f;
        bool found = false;
        foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
        {
            if (tween.tweenGroup != tweenGroup) continue;
            found = true;
            if (resetOnPlay)
            {
                tween.SetDirection(forward);
                tween.ResetToBeginning();
            }
            timeLeft = Mathf.Max(timeLeft, tween.TimeLeft(forward));
            tween.Play(forward);
        }
        if (!found) timeLeft = EmptyGroupTime;
        playing = true;
    }

    private void Update()
    {
        if (!playing) return;
        timeLeft -= Time.unscaledDeltaTime;
        if (timeLeft > 0f) return;
        playing = false;
        EventDelegate.Execute(onFinished);
    }
}
