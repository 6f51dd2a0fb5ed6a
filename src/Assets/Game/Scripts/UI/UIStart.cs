/*
 * Start screen that shows gold, localized labels and the logo, keeps an arrow over the player, and
 * leads to car selection, settings, multiplayer, the shop and play. Entering plays tween group
 * 101. Leaving plays group 102, and the navigation action stored in playTweenFinishedCallback runs
 * once when that tween finishes, so screens swap only after the exit animation. Reset clears any
 * pending action, and purchase notifications refresh the gold label. Play marks the first-play
 * guide done and, through the title banner, starts the game and opens the game UI.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Moudel;
using Assets.Game.Scripts.Player;
using System;
using UnityEngine;
using ELROREL.Core.Manager;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.UI
{
  [AddComponentMenu("Game/UI/UIStart")]
  public class UIStart : UIBase
  {
    [HideInInspector]
    public PlayerObject player;
    public Transform trans_Arrow;
    public UIPlayTween playTween;
    /// <summary>
    /// Pending action for the exit tween. It is set by closeUIStartAndPlayTween and cleared after
    /// it runs or on Reset.
    /// </summary>
    public System.Action playTweenFinishedCallback;
    public UISprite spr_Logo;
    public UILabel lab_Gold;
    public UILabel lab_Settings;
    public UILabel lab_Select;
    public UILabel lab_Ranking;
    public UILabel lab_Battle;
    public UILabel lab_Play;
    public GameObject but_SelectCar;
    public GameObject but_RankingList;
    public GameObject but_Sets;
    public GameObject but_Multiplayer;
    public GameObject but_Play;
    public GameObject but_PlusGold;
    public GameObject eff_SelectCar;
    public GameObject guid_Arrow;

    public override void Init()
    {
      // resetOnPlay restarts the tweens from their start on each Play, so the entry and exit
      // groups can be replayed.
      this.playTween.resetOnPlay = true;
      this.playTween.onFinished.Add(new EventDelegate(this.onUIPlayTweenFinishedHandler));
      UIEventListener.Get(this.but_SelectCar).onPress += this.onSelectCarButtonPressHandler;
      UIEventListener.Get(this.but_RankingList).onPress += this.onRankingListButtonPressHandler;
      UIEventListener.Get(this.but_Sets).onPress += this.onSetsButtonPressHandler;
      UIEventListener.Get(this.but_Multiplayer).onPress += this.onMultiplayerButtonPressHandler;
      UIEventListener.Get(this.but_Play).onPress += this.onPlayButtonPressHandler;
      UIEventListener.Get(this.but_PlusGold).onPress += this.onPlusGoldButtonPressHandler;
      PurchaseModule.Instance.onProcessPurchase += this.onUpdateShowGoldHandler;
    }

    public override void Reset()
    {
      // Drops any leftover exit action so the end of the entry tween does not navigate away.
      this.playTweenFinishedCallback = null;
      this.playTween.tweenGroup = 101;
      this.playTween.Play(true);
      this.spr_Logo.spriteName = GameLocalDataHelper.Instance.data.language == 2 ? "logo-chinese" : "logo-english";
      this.spr_Logo.MakePixelPerfect();
      this.lab_Settings.text = LanguageHelper.Instance.GetString("SETTINGS");
      this.lab_Select.text = LanguageHelper.Instance.GetString("SELECT");
      this.lab_Ranking.text = LanguageHelper.Instance.GetString("RANKING");
      this.lab_Battle.text = LanguageHelper.Instance.GetString("BATTLE");
      this.lab_Play.text = LanguageHelper.Instance.GetString("PLAY");
      // The select effect shows only while no car is chosen (selectCarID is -1) and more than one
      // car is owned.
      this.eff_SelectCar.SetActive(GameLocalDataHelper.Instance.data.selectCarID == -1 && GameLocalDataHelper.Instance.data.ownedCarIDs.Count > 1);
      // A guid below 1 means the play guide arrow is still shown; pressing Play sets guid to 1.
      this.guid_Arrow.SetActive(GameLocalDataHelper.Instance.data.guid < 1);
      // With no player the arrow stays where it was; Update then moves it with the player every
      // frame.
      if (this.player != null)
        this.trans_Arrow.position = UIManager.WorldPositionToUIPosition(this.player.controller.myTransform.position, BaseGameMode.MainCamera);
      this.onUpdateShowGoldHandler();
    }

    /// <summary>
    /// Stores the player first so Reset can place the arrow over it right away.
    /// </summary>
    public void Reset(PlayerObject player)
    {
      this.player = player;
      this.Reset();
    }

    private void Update()
    {
      if (this.player == null)
        return;
      // Maps the player's world position through the main camera into UI coordinates.
      this.trans_Arrow.position = UIManager.WorldPositionToUIPosition(this.player.controller.myTransform.position, BaseGameMode.MainCamera);
    }

    private void onUpdateShowGoldHandler()
    {
      this.lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();
    }

    private void closeUIStartAndPlayTween(System.Action callback)
    {
      this.playTweenFinishedCallback = callback;
      // Group 102 is the exit animation. The stored callback runs from
      // onUIPlayTweenFinishedHandler.
      this.playTween.tweenGroup = 102;
      this.playTween.Play(true);
    }

    private void onUIPlayTweenFinishedHandler()
    {
      if (this.playTweenFinishedCallback == null)
        return;
      // Cleared after it runs so a second finish event does not repeat the navigation.
      this.playTweenFinishedCallback();
      this.playTweenFinishedCallback = null;
    }

    private void onSelectCarButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      this.closeUIStartAndPlayTween(() =>
      {
        ELROREL.Core.gbb.GetUIManager.CloseUI(this.myGameObject);
        ELROREL.Core.gbb.GetUIManager.OpenUI("UISelectCar").GetComponent<UISelectCar>().Reset();
      });
    }

    private void onRankingListButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      SocialHelper.Instance.ShowLeaderBoard();
    }

    private void onSetsButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      this.closeUIStartAndPlayTween(() =>
      {
        ELROREL.Core.gbb.GetUIManager.CloseUI(this.myGameObject);
        ELROREL.Core.gbb.GetUIManager.OpenUI("UISettings").GetComponent<UISettings>().Reset();
      });
    }

    private void onMultiplayerButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // Runs two transitions in turn: the exit tween, then the scene-switch effect. Only then does
      // it close this screen and load the lobby scene.
      this.closeUIStartAndPlayTween(() => ELROREL.Core.gbb.GetUIManager.SwitchScene().Play(0, () =>
      {
        ELROREL.Core.gbb.GetUIManager.CloseUI(this.myGameObject);
        LoadHelper.LoadScene("tnet-lobby", null);
      }));
    }

    private void onPlayButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      // Marks the guide done before the tween, so the guide arrow stays hidden on later Resets.
      if (GameLocalDataHelper.Instance.data.guid < 1)
        GameLocalDataHelper.Instance.data.guid = 1;
      this.closeUIStartAndPlayTween(() =>
      {
        ELROREL.Core.gbb.GetUIManager.CloseUI(this.myGameObject);
        // The banner shows the localized mode name, and the game starts only when the banner's
        // tween ends.
        ELROREL.Core.gbb.GetUIManager.OpenUI("UITitle").GetComponent<UITitle>().Play(LanguageHelper.Instance.GetString(this.getGameModeName()), () =>
        {
          BaseGameMode.Instance.StartGame();
          ELROREL.Core.gbb.GetUIManager.OpenUI("UIGame").GetComponent<UIGame>().Reset();
        });
      });
    }

    private void onPlusGoldButtonPressHandler(GameObject go, bool state)
    {
      if (state)
        return;
      ELROREL.Core.gbb.GetUIManager.OpenUI<UIShop>("UIShop").SwitchUI(UIShopOpenType.Gold);
    }

    /// <summary>
    /// Returns a language key; any unlisted mode maps to NONE.
    /// </summary>
    private string getGameModeName()
    {
      switch (BaseGameMode.SelectGameModeType)
      {
        case GameModeType.EndlessMode:
          return "ENDLESS MODE";
        case GameModeType.DestroyMode:
          return "DESTROY MODE";
        case GameModeType.CollectionMode:
          return "COLLECTION MODE";
        case GameModeType.OccupyMode:
          return "OCCUPY MODE";
        default:
          return "NONE";
      }
    }

    public override void Dispose()
    {
      // Clears the whole onFinished list, including the delegate added in Init.
      this.playTween.onFinished.Clear();
      UIEventListener.Get(this.but_SelectCar).onPress -= this.onSelectCarButtonPressHandler;
      UIEventListener.Get(this.but_RankingList).onPress -= this.onRankingListButtonPressHandler;
      UIEventListener.Get(this.but_Sets).onPress -= this.onSetsButtonPressHandler;
      UIEventListener.Get(this.but_Multiplayer).onPress -= this.onMultiplayerButtonPressHandler;
      UIEventListener.Get(this.but_Play).onPress -= this.onPlayButtonPressHandler;
      UIEventListener.Get(this.but_PlusGold).onPress -= this.onPlusGoldButtonPressHandler;
      PurchaseModule.Instance.onProcessPurchase -= this.onUpdateShowGoldHandler;
    }
  }
}
