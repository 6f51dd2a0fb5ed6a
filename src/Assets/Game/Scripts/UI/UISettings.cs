/*
 * Settings panel that toggles sound, shadows and control mode and picks the UI language, writing
 * each choice into the shared local save data. Reset relabels everything through the language
 * helper, shows the settings container instead of the help container, and refreshes the three
 * button sprites from saved state. Changing the language reruns Reset, so labels switch at once.
 * Toggles change data in memory only. Pressing close from the settings view saves and returns to
 * the start screen; from the help view it just switches back to settings.
 */
using Assets.Game.Scripts.Data;
using UnityEngine;
using ELROREL.Core.Manager;

namespace Assets.Game.Scripts.UI
{
  [AddComponentMenu("Game/UI/UISettings")]
  public class UISettings : UIBase
  {
    public GameObject but_Close;
    public GameObject but_Sound;
    public GameObject but_Help;
    public GameObject but_Shadow;
    public GameObject but_Control;
    public UILabel lab_Sound;
    public UILabel lab_Help;
    public UILabel lab_Shadow;
    public UILabel lab_Control;
    public UILabel lab_Language;
    public UILabel lab_PopList;
    public UIButton uibut_Sound;
    public UIButton uibut_Shadow;
    public UIButton uibut_Control;
    public UIPopupList pop_Language;
    public GameObject con_Settings;
    public GameObject con_Help;

    public override void Init()
    {
      UIEventListener.Get(this.but_Close).onPress += this.onCloseButtonPressHandler;
      UIEventListener.Get(this.but_Sound).onPress += this.onSoundButtonPressHandler;
      UIEventListener.Get(this.but_Help).onPress += this.onHelpButtonPressHandler;
      UIEventListener.Get(this.but_Shadow).onPress += this.onShadowButtonPressHandler;
      UIEventListener.Get(this.but_Control).onPress += this.onControlButtonPressHandler;
      // The popup reports changes through an EventDelegate list rather than UIEventListener, so
      // Dispose clears that list.
      this.pop_Language.onChange.Add(new EventDelegate(this.onLanguagePopupListChangeHandler));
    }

    public override void Reset()
    {
      this.lab_Sound.text = LanguageHelper.Instance.GetString("SOUND");
      this.lab_Help.text = LanguageHelper.Instance.GetString("HELP");
      this.lab_Shadow.text = LanguageHelper.Instance.GetString("SHADOW");
      this.lab_Control.text = LanguageHelper.Instance.GetString("CONTROL");
      this.lab_Language.text = LanguageHelper.Instance.GetString("LANGUAGE");
      // Language 2 shows "中文"; any other value shows ENGLISH.
      this.lab_PopList.text = GameLocalDataHelper.Instance.data.language == 2 ? "中文" : "ENGLISH";
      // Keeps the popup's selection in step with the label, so it shows the saved language.
      this.pop_Language.value = this.lab_PopList.text;
      this.con_Settings.SetActive(true);
      this.con_Help.SetActive(false);
      // Shadows are toggled by stepping between quality levels, so the button is offered only when
      // exactly two levels exist.
      if (QualitySettings.names.Length != 2)
        this.uibut_Shadow.isEnabled = false;
      this.setSoundButton();
      this.setShadowButton();
      this.setControlButton();
    }

    public override void Dispose()
    {
      UIEventListener.Get(this.but_Close).onPress -= this.onCloseButtonPressHandler;
      UIEventListener.Get(this.but_Sound).onPress -= this.onSoundButtonPressHandler;
      UIEventListener.Get(this.but_Help).onPress -= this.onHelpButtonPressHandler;
      UIEventListener.Get(this.but_Shadow).onPress -= this.onShadowButtonPressHandler;
      UIEventListener.Get(this.but_Control).onPress -= this.onControlButtonPressHandler;
      this.pop_Language.onChange.Clear();
    }

    private void setSoundButton()
    {
      if (GameLocalDataHelper.Instance.data.isEnableListener)
        this.uibut_Sound.normalSprite = "but_sound_open";
      else
        this.uibut_Sound.normalSprite = "but_sound_close";
    }

    private void setShadowButton()
    {
      if (GameLocalDataHelper.Instance.data.isEnableShadow)
        this.uibut_Shadow.normalSprite = "but_shadow_open";
      else
        this.uibut_Shadow.normalSprite = "but_shadow_close";
    }

    private void setControlButton()
    {
      // controlMode 0 uses the first sprite, and any other value uses the second.
      if (GameLocalDataHelper.Instance.data.controlMode == 0)
        this.uibut_Control.normalSprite = "but_control_0";
      else
        this.uibut_Control.normalSprite = "but_control_1";
    }

    private void onCloseButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // An active con_Settings means the main panel is showing, so close leaves the screen.
      // Otherwise help is up, and close returns to the settings view.
      if (this.con_Settings.activeSelf)
      {
        // This is the only save in the panel, so changes made before leaving are written on this
        // path.
        GameLocalDataHelper.Instance.Save();
        ELROREL.Core.gbb.GetUIManager.CloseUI(this.myGameObject);
        ELROREL.Core.gbb.GetUIManager.OpenUI("UIStart").GetComponent<UIStart>().Reset();
      }
      else
      {
        this.con_Settings.SetActive(true);
        this.con_Help.SetActive(false);
      }
    }

    private void onSoundButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      GameLocalDataHelper.Instance.data.isEnableListener = !GameLocalDataHelper.Instance.data.isEnableListener;
      // Sound is muted for the whole game through AudioListener.volume, not per audio source.
      if (GameLocalDataHelper.Instance.data.isEnableListener)
        AudioListener.volume = 1f;
      else
        AudioListener.volume = 0.0f;
      this.setSoundButton();
    }

    private void onHelpButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      this.con_Settings.SetActive(false);
      this.con_Help.SetActive(true);
    }

    private void onShadowButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // With two quality levels, turning shadows on raises the level and turning them off lowers
      // it. With any other count the flag stays as it is and only the sprite is refreshed.
      if (QualitySettings.names.Length == 2)
      {
        GameLocalDataHelper.Instance.data.isEnableShadow = !GameLocalDataHelper.Instance.data.isEnableShadow;
        if (GameLocalDataHelper.Instance.data.isEnableShadow)
          QualitySettings.IncreaseLevel();
        else
          QualitySettings.DecreaseLevel();
      }
      this.setShadowButton();
    }

    private void onControlButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // Switches between 0 and 1; any other stored value becomes 0.
      GameLocalDataHelper.Instance.data.controlMode = GameLocalDataHelper.Instance.data.controlMode == 0 ? 1 : 0;
      this.setControlButton();
    }

    private void onLanguagePopupListChangeHandler()
    {
      // An unknown popup value leaves the language unchanged, but Reset still reruns.
      switch (this.pop_Language.value)
      {
        case "ENGLISH":
          GameLocalDataHelper.Instance.data.language = 1;
          break;
        case "中文":
          GameLocalDataHelper.Instance.data.language = 2;
          break;
      }
      // Reruns Reset so every label and the popup text switch to the new language at once.
      this.Reset();
    }
  }
}
