/*
 * Drives the networked game mode through the World base's engine loop and input commands, plus the
 * binary array helpers it uses. Each UI test starts from Menu, which fixes the network player name
 * to "Guest". It then taps named objects, advances time with EngineLoop and asserts on labels,
 * saved data and the room manager. Saved values are checked after GameLocalDataHelper.Read reloads
 * them, so the assertions see what was stored rather than only in-memory fields.
 */
using System.IO;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.TNetGame;
using Assets.Game.Scripts.TNetGame.Room;
using Assets.Game.Scripts.UI.TNetGame;
using ELROREL.Core;
using TNet;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class TNetTests : World
    {
        /// <summary>
        /// GameObject.Find returns null for a missing or inactive object, so a wrong name fails
        /// here with an exception instead of an assertion.
        /// </summary>
        static string Text(string name)
        {
            return GameObject.Find(name).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// The player name is set before booting so later assertions can tell "Guest" apart from
        /// the saved nickname "Old".
        /// </summary>
        static void Menu()
        {
            TNManager.playerName = "Guest";
            BootToMenu();
        }

        // The room's scene, as the match goes back to it, with the car choice opened from it.
        static UITNetSelectCar Choice()
        {
            Menu();
            Data.nickname = "Old";
            // Saving "Old" first lets the car choice prove that it shows the stored nickname.
            GameLocalDataHelper.Instance.Save();
            SceneManager.LoadScene(TNetRoomManager.ROOM_SCENE);
            // One 30 fps frame lets the loaded room scene start before its button is tapped.
            EngineLoop.Frame(1 / 30f);
            Tap("but_SelectCar");
            // Opening the car choice must remove the room UI, which the first test expects to come
            // back after confirming.
            Assert.Null(GameObject.Find("UITNetRoom(Clone)"));
            return Object.FindObjectOfType<UITNetSelectCar>();
        }

        [Fact]
        public void CarChoiceFromTheRoomSavesAndSendsTheCar()
        {
            UITNetSelectCar choice = Choice();
            Assert.Equal("Old", choice.input_Nickname.value);
            Assert.Equal("RANDOM", Text("lab_CarName"));
            // Starting at RANDOM, one swipe left reaches a car that can be confirmed. A second
            // swipe reaches the locked TAXI, and the swipe back returns to the first car, which is
            // saved as id 1.
            Swipe(-80);
            Assert.True(choice.uibut_Confirm.isEnabled);
            Swipe(-80);
            Assert.Equal("TAXI", Text("lab_CarName"));
            Assert.False(choice.uibut_Confirm.isEnabled);
            Assert.True(choice.sprite_Lock.activeSelf);
            Swipe(80);
            Assert.True(choice.uibut_Confirm.isEnabled);
            Tap("but_Confirm");
            GameLocalDataHelper.Instance.Read();
            Assert.Equal(1, Data.selectCarID);
            TNetRoomManager room = Object.FindObjectOfType<TNetRoomManager>();
            Assert.Equal(1, room.mineCarID);
            // The room keeps the network name from Menu, not the saved "Old", since only the car
            // was confirmed.
            Assert.Equal("Guest", room.mineNickname);
            Assert.NotNull(GameObject.Find("UITNetRoom(Clone)"));
        }

        [Theory]
        [InlineData("Two words", "NICKNAME CAN NOT CONTAIN SPACES")]
        [InlineData("", "NICKNAME CAN NOT BE EMPTY")]
        [InlineData("bitchy", "BAD WORD")]
        [InlineData("Racer", null)]
        public void NicknameFromTheLANScreenIsCheckedBeforeItIsSavedAndShownInTheLobby(string nickname, string alert)
        {
            Menu();
            Data.nickname = "Old";
            Assets.Game.Scripts.Moudel.LobbyMoudel.IsNeedRunUILogic = true;
            Tap("but_Multiplayer");
            // Three seconds give the multiplayer screen time to open before its car button is
            // tapped.
            EngineLoop.Run(3f);
            Tap("but_SelectCar");
            UITNetSelectCar choice = Object.FindObjectOfType<UITNetSelectCar>();
            Commands.Type("input_Nickname", nickname);
            GameLocalDataHelper.Instance.Read();
            // A rejected nickname leaves the field at the saved "Old" and the player name at
            // "Guest"; an accepted one replaces both.
            string kept = alert == null ? nickname : "Old";
            Assert.Equal(kept, choice.input_Nickname.value);
            Assert.Equal(alert == null ? nickname : "Guest", TNManager.playerName);
            // With no MyAlert on screen the expected alert is null, so the accepted case also
            // proves that no alert opened.
            Assert.Equal(alert, GameObject.Find("MyAlert(Clone)") == null ? null : Text("label"));
            if (alert == null)
            {
                Assert.Equal(nickname, Data.nickname);
                Tap("but_Close");
                Tap("but_Host");
                // After hosting, 1.5 seconds pass before slot 0 of the lobby must show the
                // accepted nickname.
                EngineLoop.Run(1.5f);
                Assert.Equal(nickname, Assets.Game.Scripts.UI.UILANLobby.GetUILANLobbyPlayer(0).lab_Nickname.text);
            }
        }

        [Theory]
        [InlineData(TNetRoomManager.MODE_PERSONAL)]
        [InlineData(TNetRoomManager.MODE_TEAM)]
        public void TimeOverShowsTheResultAndGoesBackToTheRoom(int mode)
        {
            // The mode, players, scores and team are static, so they are set before the manager
            // and result panel read them.
            TNetRoomManager.GameMode = mode;
            TNetGameManager.Nicknames = new[] { "Ann", "Bob", "Cid" };
            TNetGameManager.Scores = new[] { 3, 5, 1 };
            TNetGameManager.SelfIndex = 1;
            TNetGameManager.TeamRedScore = 4;
            TNetGameManager.TeamBlueScore = 5;
            TNetRoomPlayer.MyTeamColor = TNetRoomPlayer.TEAM_BLUE;
            Menu();
            new GameObject("TNetGameManager").AddComponent<TNetGameManager>();
            gbb.GetUIManager.OpenUI<UITNetTimeOver>("TNetGame/UITNetTimeOver").Reset();
            Assert.Equal("TIME OVER!", Text("lab_Tips"));
            // One second moves the time-over panel on to the result panel.
            EngineLoop.Run(1f);
            Assert.Null(GameObject.Find("UITNetTimeOver(Clone)"));
            UITNetResult result = Object.FindObjectOfType<UITNetResult>();
            // SelfIndex 1 picks Bob with score 5 for row 1; with three players the row labelled 3
            // stays empty, and only row 1 shows an arrow.
            Assert.Equal("Bob", Text("lab_Nicknames1"));
            Assert.Equal("5", Text("lab_Scores1"));
            Assert.Equal("", Text("lab_Nicknames3"));
            Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(result.gam_Arrows, a => a.activeSelf)[..3]);
            bool team = mode == TNetRoomManager.MODE_TEAM;
            Assert.Equal(team, result.gam_Team.activeSelf);
            Assert.Equal(team, result.gam_MyTeamBlue.activeSelf);
            Assert.False(result.gam_MyTeamRed.activeSelf);
            // The red team score label shows 4 in both modes, while the team panel shows only in
            // team mode.
            Assert.Equal("4", result.lab_TeamRed.text);
            EngineLoop.Run(1f);
            // A further second keeps the map scene, so leaving waits for the close button.
            Assert.Equal("map1", SceneManager.GetActiveScene().name);
            Tap("but_Close");
            EngineLoop.Run(0.5f);
            Assert.Equal(TNetRoomManager.ROOM_SCENE, SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("UITNetRoom(Clone)"));
        }

        [Fact]
        public void ArraysReadBackAsWritten()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            object[] values = { 7, 2.5f, "a b", true, null, new Vector3(1, 2, 3), new[] { 1, 2 }, new object[] { "x", 3 } };
            writer.WriteArray(values);
            // An array written with no values reads back as null.
            writer.WriteArray();
            writer.WriteArray("y");
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            Assert.Equal(values, reader.ReadArray());
            Assert.Null(reader.ReadArray());
            // The argument to ReadArray comes first in the result, ahead of the stored "y".
            Assert.Equal(new object[] { 0, "y" }, reader.ReadArray(0));
        }

        [Theory]
        [InlineData(-1)]
        [InlineData(100)]
        public void ABadArrayLengthIsRefused(int length)
        {
            var stream = new MemoryStream();
            new BinaryWriter(stream).WriteArray(new object[] { 1, 2 });
            stream.Position = 0;
            // This overwrites the leading Int32 that this test treats as the element count, with
            // -1 or with 100 when only two elements were written.
            new BinaryWriter(stream).Write(length);
            stream.Position = 0;
            Assert.Throws<IOException>(() => new BinaryReader(stream).ReadArray());
        }

        [Fact]
        public void CombineArraysPutsTheObjectFirstInTheSharedBuffer()
        {
            object[] combined = BinaryExtensions.CombineArrays("x", 1, 2);
            Assert.Equal(new object[] { "x", 1, 2 }, combined);
            // The same buffer comes back from each call, so a caller keeping the first result sees
            // it overwritten by the next.
            Assert.Same(combined, BinaryExtensions.CombineArrays(0, 3, 4));
        }
    }
}
