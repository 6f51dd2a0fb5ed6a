/*
 * Runs a single-player round on a map scene. Awake registers the instance and adds OccupyMode when
 * that mode is selected. Start spawns the person's car at spawnPoint and opens the start UI.
 * StartGame begins a round that counts gameTime each second, and Update drives AngrySystem during
 * the round. Falling players go through PlayerDied, which ends the round for the person, or scores
 * a fallen computer and revives it later through the same TimerManager.
 */
using UnityEngine;
using System.Collections.Generic;
using ELROREL.Core;
using ELROREL.Core.Manager;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.Player;
using Assets.Game.Scripts.Player.Computer;
using Assets.Game.Scripts.Player.Person;
using Assets.Game.Scripts.GameLogicSystem;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 地图场景的游戏模式
    /// </summary>
    [AddComponentMenu("Game/GameMode/BaseGameMode")]
    public class BaseGameMode : ExtensionMonoBehaviour
    {
        /// <summary>
        /// Read in Awake and giveGoldJar, so it must be set before the map scene loads;
        /// LoadRandomScene sets it.
        /// </summary>
        public static GameModeType SelectGameModeType = GameModeType.EndlessMode;

        /// <summary>
        /// 场景中的所有玩家（真人与电脑）
        /// </summary>
        public static List<PlayerObject> players = new List<PlayerObject>();

        private static Camera _MainCamera;

        /// <summary>
        /// Caches Camera.main. Because Unity's null check treats a destroyed camera as null, it
        /// looks the camera up again after that.
        /// </summary>
        public static Camera MainCamera
        {
            get
            {
                if (_MainCamera == null)
                {
                    _MainCamera = Camera.main;
                }
                return _MainCamera;
            }
        }

        private static BaseGameMode _Instance;

        public static BaseGameMode Instance
        {
            get { return _Instance; }
        }

        // 真人玩家的出生点
        public Transform spawnPoint;
        // 电脑掉下后重新出现的延迟
        public float resurrectionDelay = 2;

        [HideInInspector]
        public Person person;
        [HideInInspector]
        public int score;
        /// <summary>
        /// 回合进行的整秒数
        /// </summary>
        [HideInInspector]
        public int gameTime;
        [HideInInspector]
        public bool isPlaying;

        /// <summary>
        /// Holds this mode's delayed and repeating callbacks. It advances only in Update, so the
        /// callbacks run only while this component updates.
        /// </summary>
        private TimerManager _timerManager = new TimerManager();

        void Awake()
        {
            Debuger.Log("[BaseGameMode]: Awake " + SelectGameModeType);
            _Instance = this;
            if (SelectGameModeType == GameModeType.OccupyMode)
            {
                myGameObject.AddComponent<OccupyMode>();
            }
        }

        void Start()
        {
            CarModel car = GlobalRes.Instance.GetCarModel(GetSelectCarID());
            // The car is the selected model's prefab placed at spawnPoint, with Person added at
            // runtime.
            person = Instantiate(car.prefab, spawnPoint.position, spawnPoint.rotation).AddComponent<Person>();
            gbb.GetUIManager.OpenUI("UIStart").GetComponent<UIStart>().Reset(person);
            gbb.GetUIManager.SwitchScene().Play(1);
        }

        void Update()
        {
            _timerManager.Update(Time.deltaTime);
            // The anger meter's timer advances only while a round is playing.
            if (isPlaying)
            {
                AngrySystem.Instance.Tick(Time.deltaTime);
            }
        }

        void OnDestroy()
        {
            // Clears the static only if it still points here, so a newer mode registered in
            // another Awake is kept.
            if (_Instance == this)
            {
                _Instance = null;
            }
        }

        public T GetGameMode<T>() where T : Component
        {
            return GetComponent<T>();
        }

        /// <summary>
        /// Players whose IsCanCollision is true at the moment of the call, as a new list each time.
        /// </summary>
        public List<PlayerObject> GetCanCollisionPlayers()
        {
            return players.FindAll(p => p.IsCanCollision());
        }

        /// <summary>
        /// 回合开始
        /// </summary>
        public void StartGame()
        {
            Debuger.Log("[BaseGameMode]: StartGame");
            score = 0;
            gameTime = 0;
            isPlaying = true;
            // Registered with a 1.0 second interval and -1. The isPlaying check keeps gameTime
            // from counting once the round has ended.
            _timerManager.Regist(t =>
                                 {
                                     if (isPlaying)
                                     {
                                         gameTime++;
                                     }
                                 },
                                 1.0f,
                                 -1);
            AngrySystem.Instance.Reset();
            UIAngrySystem.CreateUIAngrySystem();
            // Gives each computer a fresh jar in the collection mode; giveGoldJar ignores every
            // other case.
            players.ForEach(giveGoldJar);
        }

        /// <summary>
        /// 回合结束，打开结算界面
        /// </summary>
        public void GameOver()
        {
            // A second call does nothing, for example when the person falls after an occupy
            // success has already ended the round.
            if (!isPlaying)
            {
                return;
            }
            Debuger.Log("[BaseGameMode]: GameOver score = " + score + " time = " + gameTime);
            isPlaying = false;
            AngrySystem.Instance.Reset();
            UIAngrySystem.DestroyUIAngrySystem();
            SocialHelper.Instance.ReportScore(score, GlobalRes.Instance.LeaderBoardID);
            gbb.GetUIManager.OpenUI("UIResult").GetComponent<UIResult>().Reset();
        }

        /// <summary>
        /// 得分，在真人的车上显示提示
        /// </summary>
        public void AddScore(int number)
        {
            score += number;
            UIScoreTips tips = Instantiate(Resources.Load<GameObject>("UI/UIScoreTips")).GetComponent<UIScoreTips>();
            // The tip appears at the person's car position under the game UI, whoever caused the
            // score.
            tips.Reset("+" + number, gbb.GetUIManager.OpenUI<UIGame>("UIGame"), person.controller.myRigidbody.position);
        }

        /// <summary>
        /// 玩家掉出场地：真人结束回合；电脑把分给最后撞它的真人，然后重新出现
        /// </summary>
        public static void PlayerDied(PlayerObject player)
        {
            if (_Instance == null)
            {
                return;
            }
            // The person falling ends the round in every mode, and the person is neither hidden
            // nor revived.
            if (player is Person)
            {
                _Instance.GameOver();
                return;
            }

            // A computer's fall scores 1 only while the round runs and only when the person was
            // the last player to hit it.
            if (_Instance.isPlaying && player.lastCollisionPlayer is Person)
            {
                _Instance.AddScore(1);
            }

            // The computer is hidden before the occupy check so that the Exists test below counts
            // it as gone.
            player.myGameObject.SetActive(false);
            OccupyMode occupy = _Instance.GetGameMode<OccupyMode>();
            if (occupy != null && _Instance.isPlaying)
            {
                // 占领模式不再出现，电脑全部掉下即成功
                if (!players.Exists(p => p != _Instance.person && p.myGameObject.activeSelf))
                {
                    occupy.isSuccessOccupy = true;
                    _Instance.GameOver();
                }
                return;
            }

            // Otherwise the computer reappears after resurrectionDelay seconds, 2 by default. This
            // happens even outside a round, and the null check skips a player destroyed in the
            // meantime.
            _Instance._timerManager.Regist(t =>
                                           {
                                               if (player != null)
                                               {
                                                   player.myGameObject.SetActive(true);
                                                   player.Reset();
                                                   giveGoldJar(player);
                                                   Instantiate(GlobalRes.Instance.Effect_BrushPlayer, player.myTransform.position, Quaternion.identity);
                                                   gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_BrushPlayer, 1.0f, 1.0f);
                                               }
                                           },
                                           _Instance.resurrectionDelay);
        }

        /// <summary>
        /// 收集模式中电脑带着一个新的金瓶
        /// </summary>
        private static void giveGoldJar(PlayerObject player)
        {
            Computer computer = player as Computer;
            if (computer != null && SelectGameModeType == GameModeType.CollectionMode)
            {
                if (computer.goldJar != null)
                {
                    // An old jar still being carried is destroyed first, so the field refers only
                    // to the new one.
                    Destroy(computer.goldJar.myGameObject);
                }
                // Parented to the computer's transform, so the jar travels with the car.
                computer.goldJar = Instantiate(GlobalRes.Instance.Item_GoldJar, computer.myTransform).GetComponent<GoldJar>();
            }
        }

        /// <summary>
        /// 选中的车，-1为随机一辆已拥有的车
        /// </summary>
        public static int GetSelectCarID()
        {
            // With selectCarID set to -1, each call picks a random owned car; owned ids [2, 5]
            // give 2 or 5.
            GameLocalData data = GameLocalDataHelper.Instance.data;
            if (data.selectCarID == -1)
            {
                return data.ownedCarIDs[Random.Range(0, data.ownedCarIDs.Count)];
            }
            return data.selectCarID;
        }

        /// <summary>
        /// 随机地图与模式，切换场景
        /// </summary>
        public static void LoadRandomScene()
        {
            MapModel[] maps = GlobalRes.Instance.MapModels;
            MapModel map = maps[Random.Range(0, maps.Length)];
            // The integer Random.Range excludes its maximum, so 0 to 3 covers all four
            // GameModeType values.
            SelectGameModeType = (GameModeType)Random.Range(0, 4);
            Debuger.Log("[BaseGameMode]: LoadRandomScene " + map.sceneName + " " + SelectGameModeType);
            // The scene loads in the transition's completion callback, after Play(0).
            gbb.GetUIManager.SwitchScene().Play(0, () => LoadHelper.LoadScene(map.sceneName, null));
        }
    }
}
