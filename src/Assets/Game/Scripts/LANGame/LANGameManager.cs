/*
 * Runs one LAN match as a networked state machine with a fixed countdown, a static list of
 * players, and respawns. Start sets flow to Init, and each init step then sets the next state, so
 * one frame moves through Init and Start into Game. On the server the SyncVar gameTimer counts
 * down from GAME_DURATION through a TimerManager callback, and reaching zero sets flow to Over.
 * The server then sorts a copy of the players and sends nicknames and scores to every client
 * through Rpc_GameOver. The static helpers reach the scene's instance through _Instance and return
 * early when it is null.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.LANGame.LANMap;
using Assets.Game.Scripts.LANGame.LANPlayer;
using Assets.Game.Scripts.UI;
using UnityEngine;
using UnityEngine.Networking;
using ELROREL.Core;
using static ELROREL.Core.gbb;
using ELROREL.Core.Manager;

namespace Assets.Game.Scripts.LANGame
{
    /// <summary>
    /// 游戏局域网管理器
    /// </summary>
    [AddComponentMenu("Game/LANGame/LANGameManager")]
    public class LANGameManager : NetworkBehaviour
    {
        /// <summary>
        /// Length of a match in seconds, used as the starting value of gameTimer.
        /// </summary>
        public const int GAME_DURATION = 180;

        /// <summary>
        /// Camera.main is looked up on first use and cached; a destroyed camera compares equal to
        /// null in Unity, so the getter looks it up again.
        /// </summary>
        private static Camera _MainCamera;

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

        /// <summary>
        /// Set in Awake; the static helpers below return defaults or do nothing while it is null.
        /// </summary>
        private static LANGameManager _Instance;

        public static LANGameManager Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Static so player objects can register through AddPlayer before or apart from the
        /// manager; OnDestroy clears it so a later match starts empty.
        /// </summary>
        public static List<LANPlayerObject> players = new List<LANPlayerObject>();

        /// <summary>
        /// Written only on the server and synced to clients; runGame checks it, so while it is true
        /// no TimerManager callbacks run, respawn delays included.
        /// </summary>
        [SyncVar] public bool isPause;

        /// <summary>
        /// The hook runs on clients when the server changes the value.
        /// </summary>
        [SyncVar(hook = "onGameTimerUpdate")] public int gameTimer;

        /// <summary>
        /// Callbacks registered here only advance in runGame, so they wait during Init, Start, Over
        /// and any pause.
        /// </summary>
        public TimerManager gameTimerManager = new TimerManager();

        #region flow

        private GameFlow _flow;

        public GameFlow flow
        {
            get
            {
                return _flow;
            }
            set
            {
                // Setting the current state again does nothing, so a state's init step runs once
                // per change.
                if (_flow == value)
                {
                    return;
                }
                // Each init method stores the new state in _flow itself before it sets flow to the
                // next state.
                switch (value)
                {
                    case GameFlow.Init:
                        initInit();
                        break;
                    case GameFlow.Start:
                        initStart();
                        break;
                    case GameFlow.Game:
                        initGame();
                        break;
                    case GameFlow.Over:
                        initOver();
                        break;
                }
            }
        }

        private void initInit()
        {
            _flow = GameFlow.Init;
            Debuger.Log("[LANGameManager]:initInit");
            if (isServer)
            {
                isPause = true;
                // Resets the countdown on the server only; clients get the value through the
                // SyncVar.
                gameTimer = GAME_DURATION;
            }

            // The callback runs on every peer's TimerManager, but only the server lowers
            // gameTimer. Example: from 180, after 180 calls gameTimer reaches 0 and flow changes
            // to Over.
            gameTimerManager.Regist(t =>
                                    {
                                        if (isServer)
                                        {
                                            gameTimer = gameTimer - 1;
                                            if (gameTimer <= 0)
                                            {
                                                flow = GameFlow.Over;
                                            }
                                        }
                                    },
                                    1.0f,
                                    -1);
            // Second repeating callback, registered with a 32.0f argument, that calls
            // Resources.UnloadUnusedAssets.
            gameTimerManager.Regist(t =>
                                    {
                                        Resources.UnloadUnusedAssets();
                                    },
                                    32.0f,
                                    -1);

            // Init leads straight into Start, and Start into Game, so nothing happens between
            // them.
            flow = GameFlow.Start;
        }

        private void initStart()
        {
            _flow = GameFlow.Start;
            Debuger.Log("[LANGameManager]:initStart");
            // Start has no work of its own yet and moves on to Game.
            flow = GameFlow.Game;
        }

        private void initGame()
        {
            _flow = GameFlow.Game;
            Debuger.Log("[LANGameManager]:initGame");
            if (isServer)
            {
                // Unpausing on the server lets the countdown and respawn timers run on every peer.
                isPause = false;
            }
        }

        private void initOver()
        {
            _flow = GameFlow.Over;
            Debuger.Log("[LANGameManger]:initOver");
            if (isServer)
            {
                isPause = true;

                // nicknames and scores are parallel arrays, with index i describing the same
                // player.
                var nicknames = new string[players.Count];
                var scores = new string[nicknames.Length];
                // A copy is sorted so that the order of the shared players list stays unchanged.
                var tmpPlayers = new List<LANPlayerObject>(players);
                tmpPlayers.Sort(LANPlayerObject.CompareScore);
                for (var i = 0; i < nicknames.Length; i++)
                {
                    nicknames[i] = tmpPlayers[i].nickname;
                    scores[i] = tmpPlayers[i].score.ToString();
                }
                // Sent as a ClientRpc, so the result screen opens on every client, including a
                // host's own client.
                Rpc_GameOver(nicknames, scores);
            }
        }

        /// <summary>
        /// Called every frame from Update and runs the step for the current state.
        /// </summary>
        private void run()
        {
            switch (_flow)
            {
                case GameFlow.Init:
                    runInit();
                    break;
                case GameFlow.Start:
                    runStart();
                    break;
                case GameFlow.Game:
                    runGame();
                    break;
                case GameFlow.Over:
                    runOver();
                    break;
            }
        }

        private void runInit()
        {
        }

        private void runStart()
        {
        }

        private void runGame()
        {
            if (isPause)
            {
                return;
            }

            // Timers move forward only in this state and only while the game is unpaused.
            gameTimerManager.Update(Time.deltaTime);
        }

        private void runOver()
        {
        }

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            Debuger.Log("[LANGameManager]: Awake");
            _Instance = this;
        }

        private void Start()
        {
            Debuger.Log("[LANGameManager]: Start");
            flow = GameFlow.Init;
        }

        void Update()
        {
            run();
        }

        private void OnDestroy()
        {
            players.Clear();
        }

        #endregion

        #region private normal method

        private void onGameTimerUpdate(int timer)
        {
            // A SyncVar hook must store the new value itself, or the field would keep its old
            // value on the client.
            gameTimer = timer;
        }

        /// <summary>
        /// Returns the positions of spawn points that have no active player within 3 units on the
        /// XZ plane.
        /// </summary>
        private List<Vector3> getCanUseBrushPlayerPoints()
        {
            var ret = new List<Vector3>();
            for (var i = 0; i < LANMapManager.Instance.brushPlayerPoints.Length; i++)
            {
                if (!ContainsPlayerInThePointRange(LANMapManager.Instance.brushPlayerPoints[i].position, 3.0f))
                {
                    ret.Add(LANMapManager.Instance.brushPlayerPoints[i].position);
                }
            }
            return ret;
        }

        #endregion

        #region public normal method

        public bool ContainsPlayerInThePointRange(Vector3 point, float radius)
        {
            // Height is ignored, so a player above or below the point still counts as near it.
            var pointXZ = new Vector2(point.x, point.z);
            for (var i = players.Count - 1; i >= 0; i--)
            {
                var player = players[i];
                // Inactive players, such as those waiting to respawn, do not block a point.
                if (player.active)
                {
                    var playerPosition = player.controller.myRigidbody.position;
                    if (Vector2.Distance(pointXZ, new Vector2(playerPosition.x, playerPosition.z)) <= radius)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region rpc 

        [ClientRpc]
        public void Rpc_BuildBrushEffect(Vector3 position)
        {
            //创建玩家出现点的粒子效果
            Instantiate(GlobalRes.Instance.Effect_BrushPlayer, position, Quaternion.identity);
            GetSoundManager.PlayEF(GlobalRes.Instance.Sound_BrushPlayer, 1.0f, 1.0f);
        }

        [ClientRpc]
        public void Rpc_GameOver(string[] nicknames, string[] scores)
        {
            Debuger.Log("[LANGameManager]: GameOver");
            //先获取本地playerobject 名字
            var localPlayerName = string.Empty;
            // Finds the nickname of the local player so the result screen can mark it; it stays
            // empty if there is none.
            for (var i = players.Count - 1; i >= 0; i--)
            {
                if (players[i].isLocalPlayer)
                {
                    localPlayerName = players[i].nickname;
                    break;
                }
            }

            //销毁临时游戏ui窗口
            UILANGame.DestroyUILANGame();
            GetUIManager.OpenUI("UILANResult")
                        .GetComponent<UILANResult>()
                        .Reset(nicknames, scores, localPlayerName);
        }

        #endregion

        #region public static method

        /// <summary>
        /// is pause
        /// </summary>
        public static bool IsPause()
        {
            // With no manager in the scene the game counts as paused.
            if (_Instance == null)
            {
                return true;
            }
            return _Instance.isPause;
        }


        /// <summary>
        /// add player
        /// </summary>
        public static void AddPlayer(LANPlayerObject playerObject)
        {
            // A player already in the list is ignored, so it does not get a second UI element.
            if (players.Contains(playerObject))
            {
                return;
            }

            players.Add(playerObject);
            //player ui
            UILANGame.CreateUILANPlayer(playerObject);
        }

        /// <summary>
        /// remove player
        /// </summary>
        public static void RemovePlayer(LANPlayerObject playerObject)
        {
            players.Remove(playerObject);
        }

        public static void PlayerDied(LANPlayerObject player)
        {
            if (_Instance == null)
            {
                return;
            }

            // Awards one point to the last player this one hit, but only if that player is still
            // active.
            if (player.lastCollisionPlayer != null && player.lastCollisionPlayer.active)
            {
                player.lastCollisionPlayer.score = player.lastCollisionPlayer.score + 1;
            }
            // Every death leads to a respawn two seconds later.
            ResurrectionPlayer(player, 2.0f);
        }

        public static void ResurrectionPlayer(LANPlayerObject player, float delay = 2.0f)
        {
            if (_Instance == null)
            {
                return;
            }

            // The player is disposed now and reset only when the timer callback runs.
            player.Dispose();
            _Instance.gameTimerManager.Regist(timer =>
                                              {
                                                  // Checks again when the callback runs, because the
                                                  // player may have been destroyed during the delay.
                                                  if (player != null)
                                                  {
                                                      var canUsePoints = _Instance.getCanUseBrushPlayerPoints();
                                                      if (canUsePoints.Count > 0)
                                                      {
                                                          var pos = canUsePoints[Random.Range(0, canUsePoints.Count)];
                                                          // Spawns 6 units above the chosen point, with a
                                                          // random rotation about the vertical axis.
                                                          pos.y += 6.0f;
                                                          var rot = Quaternion.Euler(Vector3.up*Random.value*360.0f);
                                                          player.Reset(pos, rot);
                                                          _Instance.Rpc_BuildBrushEffect(pos);
                                                      }
                                                      else
                                                      {
                                                          // If every point has a player near it, the respawn
                                                          // is tried again after one second, and this repeats
                                                          // until a point is free.
                                                          ResurrectionPlayer(player, 1.0f);
                                                      }
                                                  }
                                              },
                                              delay);
        }

        public static int GetGameTime()
        {
            if (_Instance == null)
            {
                // With no manager, the full duration is reported.
                return GAME_DURATION;
            }

            return _Instance.gameTimer;
        }

        #endregion
    }
}
