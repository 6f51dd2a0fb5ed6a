/*
 * Full-screen title banner. Play sets the text, stores a callback and plays the tween; when the
 * tween finishes, the banner closes itself and then runs the callback, if one was given.
 */
using System;
using UnityEngine;

namespace Assets.Game.Scripts.UI
{
  [AddComponentMenu("Game/UI/UITitle")]
  public class UITitle : UIBase
  {
    public UIPlayTween tween;
    public UILabel lab_Title;
    public System.Action callback;

    public override void Init()
    {
      this.tween.resetOnPlay = true;
      this.tween.onFinished.Add(new EventDelegate(this.onUIPlayTweenFinished));
    }

    public override void Reset()
    {
    }

    public override void Dispose()
    {
      this.tween.onFinished.Clear();
    }

    public void Play(string text, System.Action callback)
    {
      this.lab_Title.text = text;
      this.callback = callback;
      this.tween.Play(true);
    }

    private void onUIPlayTweenFinished()
    {
      // Closes before running the callback, so the next screen opens after the banner is gone.
      ELROREL.Core.gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
      if (this.callback == null)
        return;
      this.callback();
    }
  }
}
