using Assets.Game.Scripts.LANGame;
using Assets.Game.Scripts.LANGame.Hook;
using Assets.Game.Scripts.LANGame.LANMap;
using Assets.Game.Scripts.LANGame.LANPlayer;
using Assets.Game.Scripts.Moudel;
using Assets.Game.Scripts.UI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class LANTests : World
    {
        // The main menu's multiplayer button: the lobby scene with UILAN.
        static void Lobby()
        {
            LobbyMoudel.IsNeedRunUILogic = true;
            BootToMenu();
            Tap("but_Multiplayer");
            EngineLoop.Run(3f);
        }

        static void Host()
        {
            Lobby();
            Tap("but_Host");
            EngineLoop.Run(1.5f);
        }

        // Another device listening for hosts, with the discovery the LANNetwork prefab holds.
        static LANDiscovery Listener()
        {
            GameObject go = new GameObject("Other");
            // Components are added while the object is inactive, so hook is assigned before the
            // discovery's Awake and OnEnable run on activation.
            go.SetActive(false);
            LANDiscovery d = go.AddComponent<LANDiscovery>();
            d.hook = go.AddComponent<DiscoveryHook>();
            go.SetActive(true);
            d.StartListen(null, null, null);
            return d;
        }

        // The host starts the match with the other devices' players that joined its lobby.
        static LANPlayerObject[] Match(params string[] peers)
        {
            Host();
            foreach (string peer in peers)
            {
                Commands.Peer(peer);
            }
            Tap("but_Start");
            EngineLoop.Frame(1 / 30f);
            return LANGameManager.players.ToArray();
        }

        [Fact]
        public void HostsBroadcastIsHeardByAListener()
        {
            Host();
            LANDiscovery other = Listener();
            EngineLoop.Run(2.5f);
            // Exactly one host has been heard, and its broadcast data is the host's nickname.
            Assert.Equal(Data.nickname, Assert.Single(other.receivedDatas).data);
            Assert.True(NetworkServer.active);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HeardHostLastsFourSecondsAfterItsLastBroadcastWhileListening(bool listening)
        {
            // The peer starts with "A", switches to "B" at 2.5 s and stops broadcasting at 3.5 s.
            // Three seconds later the single entry has been replaced by "B", not added to. Six
            // seconds after the stop, more than four, the entry is dropped only while listening;
            // after Back it stays.
            Lobby();
            Tap("but_Join");
            NetworkDiscovery host = Commands.Peer("A");
            EngineLoop.Run(2.5f);
            host.broadcastData = "B";
            EngineLoop.Run(1f);
            host.StopBroadcast();
            if (!listening)
            {
                Tap("but_Back");
            }
            LANDiscovery d = LANNetwork.Instance.discovery;
            EngineLoop.Run(3f);
            Assert.Equal("B", Assert.Single(d.receivedDatas).data);
            EngineLoop.Run(3f);
            Assert.Equal(listening ? 0 : 1, d.receivedDatas.Count);
        }

        [Fact]
        public void JoinListsTheHeardHostsAndTappingOneJoinsIt()
        {
            Lobby();
            Commands.Peer("Alice");
            Tap("but_Join");
            EngineLoop.Run(2.5f);
            Assert.Equal("Alice", GameObject.Find("but_Host0").GetComponentInChildren<UILabel>().text);
            Assert.Null(GameObject.Find("but_Host1"));
            Tap("but_Host0");
            // The address is the IPv4-mapped IPv6 form of a loopback address.
            Assert.StartsWith("::ffff:127.0.0.", LANNetwork.Instance.networkAddress);
            Assert.True(NetworkClient.active && !NetworkServer.active);
            Assert.Equal(Data.nickname, UILANLobby.GetUILANLobbyPlayer(0).lab_Nickname.text);
            // A joining client gets no Start button.
            Assert.Null(GameObject.Find("but_Start"));
        }

        [Fact]
        public void LobbySlotsShowThePlayersAndStartLoadsTheMatch()
        {
            Host();
            Commands.Peer("Bob");
            // Slot 0 holds the local host with its arrow and slot 1 holds the peer. Slot 2 is
            // free, showing "..." and no car.
            UILANLobbyPlayer slot = UILANLobby.GetUILANLobbyPlayer(0), peer = UILANLobby.GetUILANLobbyPlayer(1), free = UILANLobby.GetUILANLobbyPlayer(2);
            Assert.Equal(Data.nickname, slot.lab_Nickname.text);
            Assert.True(slot.arrow.activeSelf);
            Assert.Same(slot.point, slot.car.myTransform.parent);
            Assert.Equal("Bob", peer.lab_Nickname.text);
            Assert.False(peer.arrow.activeSelf);
            Assert.Same(peer.point, peer.car.myTransform.parent);
            Assert.Equal("...", free.lab_Nickname.text);
            Assert.Null(free.car);
            Tap("but_Start");
            Assert.Null(Object.FindObjectOfType<UILANLobby>());
            Assert.Equal("lan-map1", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { Data.nickname, "Bob" }, LANGameManager.players.ConvertAll(p => p.nickname));
            // The host comes first and is the only local player.
            Assert.Equal(new[] { true, false }, LANGameManager.players.ConvertAll(p => p.isLocalPlayer));
        }

        [Fact]
        public void MatchClockCountsDownFrom180AndStopsWhilePaused()
        {
            // The clock shows whole seconds counting down from 180, so 10.5 s gives 170. Five
            // paused seconds leave it at 170, and one more second shows 169.
            LANPlayerObject me = Match()[0];
            Assert.Equal(LANMapManager.Instance.brushPlayerPoints[0].position, me.controller.myTransform.position);
            Assert.Equal(me.nickname, Object.FindObjectOfType<UILANPlayer>().lab_Nickname.text);
            Assert.Equal("180", GameObject.Find("lab_Time").GetComponent<UILabel>().text);
            EngineLoop.Run(10.5f);
            Assert.Equal(170, LANGameManager.Instance.gameTimer);
            LANGameManager.Instance.isPause = true;
            EngineLoop.Run(5f);
            Assert.Equal(170, LANGameManager.Instance.gameTimer);
            LANGameManager.Instance.isPause = false;
            EngineLoop.Run(1f);
            Assert.Equal("169", GameObject.Find("lab_Time").GetComponent<UILabel>().text);
        }

        [Theory]
        [InlineData("B", "C", true, 1)]
        [InlineData("B", "C", false, 0)]
        public void FallenCarsPointGoesToItsLastActiveHitter(string first, string second, bool hitterActive, int points)
        {
            LANPlayerObject[] p = Match("B", "C");
            // A contact makes each car the other's lastCollisionPlayer.
            Commands.Contact(first, second);
            Assert.Same(p[2], p[1].lastCollisionPlayer);
            Assert.Same(p[1], p[2].lastCollisionPlayer);
            if (!hitterActive)
            {
                // Once C is disposed, B's fall scores nothing for C.
                p[2].Dispose();
            }
            Commands.Contact("B", "Boundary");
            Assert.False(p[1].active);
            Assert.Equal(points, p[2].score);
        }

        [Fact]
        public void FallenCarComesBackOnlyOnAFreePoint()
        {
            // A map of two points, both taken while C is off the field.
            LANPlayerObject[] p = Match("B", "C");
            Transform[] points = LANMapManager.Instance.brushPlayerPoints;
            // With only two spawn points, C cannot come back while both are taken. It returns 6
            // units above point 1 once B leaves it.
            LANMapManager.Instance.brushPlayerPoints = new[] { points[0], points[1] };
            Commands.Contact("C", "Boundary");
            EngineLoop.Run(2.5f);
            Assert.False(p[2].active);
            p[1].Dispose();
            EngineLoop.Run(1f);
            Assert.True(p[2].active);
            Assert.Equal(points[1].position + Vector3.up * 6, p[2].controller.myTransform.position);
        }

        /// <summary>
        /// The coordinates are viewport fractions, and anything outside 0–1 is off screen. The
        /// arrow's z angle is 0 toward the top and 90 toward the left, counting on round to 315. -1
        /// marks an on-screen car: the arrow is hidden and the nickname shown.
        /// </summary>
        [Theory]
        [InlineData(-0.2f, 0.5f, 90f)]
        [InlineData(1.2f, 0.5f, 270f)]
        [InlineData(0.5f, 1.2f, 0f)]
        [InlineData(0.5f, -0.2f, 180f)]
        [InlineData(-0.2f, 1.2f, 45f)]
        [InlineData(-0.2f, -0.2f, 135f)]
        [InlineData(1.2f, 1.2f, 315f)]
        [InlineData(1.2f, -0.2f, 225f)]
        [InlineData(0.5f, 0.5f, -1f)]
        public void MarkerPointsFromTheScreensEdgeTowardAnOffScreenCar(float x, float y, float angle)
        {
            LANPlayerObject me = Match()[0];
            // Placed 20 units in front of the camera, at the given viewport point.
            me.controller.myRigidbody.position = LANGameManager.MainCamera.ViewportToWorldPoint(new Vector3(x, y, 20));
            EngineLoop.Frame(1 / 30f);
            UILANPlayer marker = Object.FindObjectOfType<UILANPlayer>();
            Assert.Equal(angle >= 0, marker.gam_Arrow.activeSelf);
            Assert.Equal(angle < 0, marker.gam_Nickname.activeSelf);
            // Compared to one decimal place.
            Assert.Equal(angle < 0 ? 0 : angle, marker.tran_Arrow.eulerAngles.z, 1);
            Vector3 at = marker.myTransform.position;
            Assert.InRange(at.x, marker.uiLANGame.left.position.x, marker.uiLANGame.right.position.x);
            Assert.InRange(at.y, marker.uiLANGame.bottom.position.y, marker.uiLANGame.up.position.y);
        }

        [Fact]
        public void TimeOverRanksThePlayersAndExitGoesBackToTheLobby()
        {
            LANPlayerObject[] p = Match("B", "C");
            p[1].score = 3;
            p[2].score = 1;
            // The 180 s match has not ended at 179 s but has ended at 180.5 s.
            EngineLoop.Run(179f);
            Assert.Null(Object.FindObjectOfType<UILANResult>());
            EngineLoop.Run(1.5f);
            UILANResult result = Object.FindObjectOfType<UILANResult>();
            Assert.Null(Object.FindObjectOfType<UILANGame>());
            // Rows are ranked by score from highest to lowest. The fourth row stays empty, and the
            // arrow marks the local player.
            Assert.Equal(new[] { "B", "C", Data.nickname, "" }, System.Array.ConvertAll(result.lab_Nicknames, l => l.text));
            Assert.Equal(new[] { "3", "1", "0", "" }, System.Array.ConvertAll(result.lab_Scores, l => l.text));
            Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(result.gam_Arrows, a => a.activeSelf));
            // Exit appears only after a further 3.1 s.
            Assert.Null(GameObject.Find("but_Exit"));
            EngineLoop.Run(3.1f);
            Tap("but_Exit");
            Assert.False(NetworkServer.active);
            Assert.Equal("lobby", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("but_Host"));
        }

        [Fact]
        public void NetworkMonitorShowsTheHostsState()
        {
            Host();
            Assert.Equal(new[] { "RegisterPrefab 2", "Server active = True", "Client active = True" }, GUI.lines);
        }
    }
}
