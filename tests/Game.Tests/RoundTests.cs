/*
 * Tests of the flow from the main menu through a round to the result screen, and of the
 * select-car, car-box and settings screens that change and save Data. ToMenu sets the game mode
 * and then loads map1, PlayRound also taps Play and lets two seconds pass for the title, and Shown
 * finds the live object of a UI type, which is null once that screen is closed. Rounds end by
 * touching the person's car to "Boundary", which brings up UIResult. Drive resets the person's car
 * to the spawn point at rest before every use, so each call measures one second of joystick input
 * on its own.
 */
using System;
using Assets.Game.Scripts;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Player;
using Assets.Game.Scripts.UI;
using ELROREL.Core.Manager;
using ELROREL.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The main menu, a round, the result, select car, car box, settings.</summary>
    public class RoundTests : World
    {
        // The main menu on a map of the given mode, as LoadRandomScene would pick it.
        static void ToMenu(GameModeType type)
        {
            BootToMenu();
            BaseGameMode.SelectGameModeType = type;
            // The mode must be set before the load because the loaded map builds the mode chosen
            // at that moment; the second that follows lets the load finish.
            LoadHelper.LoadScene("map1", null);
            EngineLoop.Run(1f);
        }

        static BaseGameMode PlayRound(GameModeType type)
        {
            ToMenu(type);
            Tap("but_Play");
            // Two seconds covers the title: it is on screen at 0.5 s, and the round is playing by
            // 2 s.
            EngineLoop.Run(2f);
            return BaseGameMode.Instance;
        }

        static T Shown<T>() where T : Object
        {
            // FindObjectOfType only returns active objects, so a hidden or destroyed screen reads
            // as null.
            return Object.FindObjectOfType<T>();
        }

        [Theory]
        [InlineData("but_SelectCar", "UISelectCar(Clone)")]
        [InlineData("but_Sets", "UISettings(Clone)")]
        [InlineData("but_Multiplayer", "LobbyMoudel")]
        [InlineData("but_PlusGold", "UIShop(Clone)")]
        public void MainMenuButtonsLeadOn(string button, string shown)
        {
            BootToMenu();
            Tap(button);
            EngineLoop.Run(3f);
            // The multiplayer lobby counts as reached either by its object or by a log line with
            // its name.
            Assert.True(GameObject.Find(shown) != null || Logged(shown));
            // the menu stays only under the shop
            Assert.Equal(button == "but_PlusGold", Shown<UIStart>() != null);
        }

        [Fact]
        public void PlayShowsTheTitleThenARoundThatEndsOnTheBoundary()
        {
            ToMenu(GameModeType.EndlessMode);
            Tap("but_Play");
            EngineLoop.Run(0.5f);
            Assert.Equal("ENDLESS MODE", Shown<UITitle>().lab_Title.text);
            EngineLoop.Run(1.5f);
            BaseGameMode mode = BaseGameMode.Instance;
            UIGame game = Shown<UIGame>();
            Assert.True(mode.isPlaying);
            EngineLoop.Run(2.5f);
            // After 4.5 s in total the game time is only 2 to 3, so it counts from the round's
            // start and not from the Play tap.
            Assert.InRange(mode.gameTime, 2, 3);

            // a computer knocked off by the person gives the person a point
            Commands.Contact("Car(Clone)", "Computer");
            // The person touches the computer first, so its fall is credited to the person: score
            // 1 and a "+1" tip.
            Commands.Contact("Computer", "Boundary");
            Assert.Equal(1, mode.score);
            Assert.Equal("+1", game.GetComponentInChildren<UIScoreTips>().lab_Score.text);
            mode.person.PlayExpression(ExpressionType.Angry);
            // An angry expression shows a bubble whose sprite name is one of UIGame.ANGRES.
            Assert.Contains(game.GetComponentsInChildren<UIBubble>(), b => Array.IndexOf(UIGame.ANGRES, b.spr_Expression.spriteName) >= 0);

            // The person's own fall ends the round, and the result shows the score of 1.
            Commands.Contact("Car(Clone)", "Boundary");
            Assert.False(mode.isPlaying);
            Assert.Equal("1", Shown<UIResult>().lab_Score.text);
        }

        // The stick held at DX, DY for a second from the spawn point, at rest and facing ahead: where the car went.
        static (float heading, Vector3 position) Drive(float dx, float dy)
        {
            Rigidbody car = BaseGameMode.Instance.person.controller.myRigidbody;
            // Position, rotation and both velocities are reset so earlier drives leave no momentum
            // or heading behind.
            car.position = BaseGameMode.Instance.spawnPoint.position;
            car.rotation = Quaternion.identity;
            car.velocity = car.angularVelocity = Vector3.zero;
            Commands.Drag("Joystick", dx, dy);
            EngineLoop.Run(1f);
            Commands.Release("Joystick");
            // The Euler y angle is mapped into -180..180, e.g. 350 gives (350 + 180) % 360 - 180 =
            // -10 and 30 stays 30.
            return ((car.rotation.eulerAngles.y + 180f) % 360f - 180f, car.position);
        }

        [Fact]
        public void JoystickDrivesTheCarByTheControlModeAndTheBuffReversesTheTurn()
        {
            BaseGameMode mode = PlayRound(GameModeType.EndlessMode);
            // mode 0: the stick's way, seen from the camera, is where the car goes
            var (heading, position) = Drive(100, 0);
            // In mode 0, a stick pushed right turns the car right by 30 to 95 degrees and moves it
            // to x > 1.
            Assert.InRange(heading, 30f, 95f);
            Assert.True(position.x > 1f && position.z > -4f);
            // mode 1: x turns, y pushes forward or back
            Data.controlMode = 1;
            (heading, position) = Drive(0, -100);
            // In mode 1, a stick pulled down drives straight back: the heading stays 0 to one
            // decimal place and z ends below -5.
            Assert.Equal(0f, heading, 1);
            Assert.True(position.z < -5f);
            Assert.InRange(Drive(100, 0).heading, 30f, 180f);
            Commands.Contact("Car(Clone)", "Item");
            Assert.Equal(Assets.Game.Scripts.Buff.BuffType.Reverse, mode.person.GetBuffType());
            // Under the Reverse buff the same right push turns left, to -180..-30.
            Assert.InRange(Drive(100, 0).heading, -180f, -30f);
            Data.controlMode = 0;
            // The reversal also holds after switching back to control mode 0.
            Assert.InRange(Drive(100, 0).heading, -180f, -30f);
        }

        [Theory]
        [InlineData(5, 480)]
        public void FreeGoldOpensTheGoldBoxThenWaitsByCount(int count, int minutes)
        {
            PlayRound(GameModeType.EndlessMode);
            // With 5 boxes already taken, the next wait is 480 minutes; the row pairs a count with
            // its expected wait.
            Data.getGoldBoxNumber = count;
            Commands.Contact("Car(Clone)", "Boundary");
            UIResult result = Shown<UIResult>();
            Assert.Equal("FREE GOLD", result.lab_GetGoldBox_Text.text);
            Assert.False(result.pan_BuyCarBox.activeSelf);

            Tap("but_PlayAd");  // no ad fills, and the code still hands out the box
            // The box offers 200, and opening it takes gold from 0 to 200.
            Assert.Equal("+200", Shown<UIGoldBox>().lab_Gold.text);
            Tap("but_Open");
            Assert.Equal(200, Data.gold);
            // The new gold is also written to the "_data" PlayerPrefs string.
            Assert.Contains("\"gold\":200", PlayerPrefs.GetString("_data"));
            Assert.Equal(count + 1, Data.getGoldBoxNumber);
            // nextGetGoldBoxTime holds DateTime ticks; the one-minute window allows for the time
            // the test itself takes.
            TimeSpan wait = new DateTime(Data.nextGetGoldBoxTime) - DateTime.Now;
            Assert.InRange(wait.TotalMinutes, minutes - 1, minutes);

            // Read again, the result shows the countdown text instead of the ad button and now
            // offers the car box.
            result = Shown<UIResult>();
            Assert.StartsWith("FREE GOLD IN ", result.lab_GetGoldBox_Text.text);
            Assert.False(result.but_PlayAd.activeSelf);
            Assert.True(result.pan_BuyCarBox.activeSelf);

            BaseGameMode old = BaseGameMode.Instance;
            // Exit builds a new game mode and returns to the main menu.
            Tap("but_Exit");
            EngineLoop.Run(3f);
            Assert.NotSame(old, BaseGameMode.Instance);
            Assert.NotNull(Shown<UIStart>());
        }

        [Theory]
        [InlineData(GameModeType.EndlessMode)]
        [InlineData(GameModeType.CollectionMode)]
        [InlineData(GameModeType.DestroyMode)]
        [InlineData(GameModeType.OccupyMode)]
        public void EachModeKeepsItsOwnBest(GameModeType type)
        {
            // The score is set to 3 just before the round ends, so only the played mode's best
            // should become 3.
            PlayRound(type).score = 3;
            Commands.Contact("Car(Clone)", "Boundary");
            // The check compares each index with (int)type, so it relies on the enum's values
            // being 0 to 3 in this order.
            int[] bests = { Data.bestScore, Data.bestScoreCollectionMode, Data.bestScoreDestroyMode, Data.bestScoreOccupyMode };
            for (int i = 0; i < bests.Length; i++)
            {
                Assert.Equal(i == (int)type ? 3 : 0, bests[i]);
            }
            UIResult result = Shown<UIResult>();
            // The label shows the best as it was before the round, 0, not the new 3.
            Assert.Equal("BEST 0", result.lab_BestScore.text);
            // the occupy mode's record is its time, and the field was not taken
            Assert.Equal(type != GameModeType.OccupyMode, result.pan_NewBestScore.activeSelf);
            // The new-best title is visible exactly when its panel is active.
            Assert.Equal(result.pan_NewBestScore.activeSelf, result.lab_NewBestScore_Title.gameObject.activeInHierarchy);
        }

        [Theory]
        [InlineData(0, 75)]
        [InlineData(60, 60)]
        [InlineData(90, 75)]
        public void OccupyKeepsTheFastestTime(int best, int expected)
        {
            BaseGameMode mode = PlayRound(GameModeType.OccupyMode);
            // A stored best of 0 counts as no record: 0 becomes 75, 60 is faster and stays, and 90
            // is replaced by 75.
            Data.bestTimeOccupyMode = best;
            Commands.Contact("Car(Clone)", "Computer");
            mode.gameTime = 75;
            // The person touches the computer first so that its fall counts as taking the field.
            Commands.Contact("Computer", "Boundary");  // the last computer off: the field is taken
            Assert.True(mode.GetGameMode<OccupyMode>().isSuccessOccupy);
            UIResult result = Shown<UIResult>();
            // 75 seconds is shown as minutes and seconds, "01:15".
            Assert.Equal("01:15", result.lab_Time.text);
            Assert.Equal(expected, Data.bestTimeOccupyMode);
            // The new-best panel shows only when 75 was stored.
            Assert.Equal(expected == 75, result.pan_NewBestScore.activeSelf);
        }

        [Theory]
        [InlineData(1, "BUMPER", 1)]
        [InlineData(2, "TAXI", -1)]
        public void SelectCarConfirmsOnlyAnOwnedCar(int swipes, string name, int saved)
        {
            BootToMenu();
            Tap("but_SelectCar");
            EngineLoop.Run(1f);
            UISelectCar select = Shown<UISelectCar>();
            Assert.Equal("RANDOM", select.lab_CarName.text);
            Swipe(-30);  // too short
            for (int i = 0; i < swipes; i++)
            {
                // Each long swipe moves one car on: RANDOM, then BUMPER (owned, id 1), then TAXI
                // (locked, stored as -1).
                Swipe(-60);
            }
            Assert.Equal(name, select.lab_CarName.text);
            Assert.Equal(saved < 0, select.spr_Lock.activeSelf);

            BaseGameMode old = BaseGameMode.Instance;
            Tap("but_Confirm");
            EngineLoop.Run(3f);
            // An owned car is saved and loads a new mode that closes the screen. For the locked
            // car the id ends at -1, the mode is the same and the screen stays open.
            Assert.Equal(saved, Data.selectCarID);
            Assert.Equal(saved < 0, old == BaseGameMode.Instance);
            // Comparing with null uses Unity's check, which is true for a destroyed component.
            Assert.Equal(saved < 0, select != null);
        }

        [Fact]
        public void CarBoxGivesAnUnownedPoolCarAndContinueLoadsAMap()
        {
            BootToMenu();
            // Exactly 200 gold, the amount one box costs, as the drop to 0 shows.
            Data.gold = 200;
            Tap("but_SelectCar");
            EngineLoop.Run(1f);
            Tap("but_CarBox");
            Assert.False(Shown<UICarBox>().lab_CarName.gameObject.activeInHierarchy);
            Tap("but_Buy");
            EngineLoop.Run(1.5f);
            // The bought car is the second owned id, after the one owned at start, and it comes
            // from the gold car pool.
            int id = Data.ownedCarIDs[1];
            Assert.Contains(id, GlobalRes.Instance.GoldCarPoolModel.ids);
            Assert.Equal(0, Data.gold);
            // The car's English name is shown only after buying; before that the label is hidden.
            Assert.Equal(GlobalRes.Instance.GetCarModel(id).name_EN, Shown<UICarBox>().lab_CarName.text);

            BaseGameMode old = BaseGameMode.Instance;
            Tap("but_Get_Continue");
            EngineLoop.Run(3f);
            Assert.Equal(id, Data.selectCarID);
            Assert.NotSame(old, BaseGameMode.Instance);
        }

        [Theory]
        [InlineData(199, false, "NOT ENOUGH GOLD")]
        [InlineData(200, true, "YOU ALREADY HAVE ALL THE GOLD CARS")]
        public void CarBoxRefuses(int gold, bool ownAll, string alert)
        {
            BootToMenu();
            // 199 is one short of the price. At 200, every pool car is made owned first, so there
            // is nothing left to give.
            Data.gold = gold;
            if (ownAll)
            {
                Data.ownedCarIDs.AddRange(GlobalRes.Instance.GoldCarPoolModel.ids);
            }
            Tap("but_SelectCar");
            EngineLoop.Run(1f);
            Tap("but_CarBox");
            Tap("but_Buy");
            EngineLoop.Run(1.5f);
            Assert.Equal(alert, Shown<MyAlert>().label.text);
            // A refused purchase keeps the gold and never opens the get panel.
            Assert.Equal(gold, Data.gold);
            Assert.False(Shown<UICarBox>().pan_Get.activeSelf);
        }

        [Fact]
        public void SettingsToggleAndSaveOnClose()
        {
            BootToMenu();
            Tap("but_Sets");
            EngineLoop.Run(1f);
            // Each of the four taps flips one setting once: sound off gives volume 0, shadow off
            // gives quality level 0, control gives mode 1, and language gives 2.
            foreach (string button in new[] { "but_Sound", "but_Shadow", "but_Control", "pop_Language" })
            {
                Tap(button);
            }
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal("声音", Shown<UISettings>().lab_Sound.text);
            Tap("but_Close");
            EngineLoop.Run(1f);
            Assert.Equal("设置", Shown<UIStart>().lab_Settings.text);

            // Read reloads the saved data, so the asserts after it check what closing the screen
            // stored, not only what is in memory.
            GameLocalDataHelper.Instance.Read();
            Assert.False(Data.isEnableListener);
            Assert.False(Data.isEnableShadow);
            Assert.Equal(1, Data.controlMode);
            Assert.Equal(2, Data.language);
        }

        [Theory]
        [InlineData(2, "ENGLISH", 1, "SOUND")]
        [InlineData(2, "FRANÇAIS", 2, "声音")]
        public void LanguagePopupValues(int language, string value, int expected, string sound)
        {
            BootToMenu();
            Data.language = language;
            Tap("but_Sets");
            EngineLoop.Run(1f);
            UISettings settings = Shown<UISettings>();
            // Setting the popup's value updates Data.language at once and relabels the screen:
            // ENGLISH stores 1 and FRANÇAIS stores 2.
            settings.pop_Language.value = value;
            Assert.Equal(expected, Data.language);
            Assert.Equal(sound, settings.lab_Sound.text);
        }
    }
}
