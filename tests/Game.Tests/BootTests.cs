using System.Collections.Generic;
using Assets.Game.Scripts;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.UI;
using ELROREL.Core;
using ELROREL.Core.Manager;
using ELROREL.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class BootTests : World
    {
        [Fact]
        public void BootShowsTheLogoThenAMapWithTheMenuAndThePlayersCar()
        {
            Boot();
            // Each string must match the logged text as spelled, StartMoudel included; the last
            // entry stops before its closing bracket.
            foreach (string line in new[] { "[StartMoudel]", "[GameLocalData]:Read Complete", ">Complete", "[BadWordFilterHelper]:Init", "[AdsHelper]", "[SocialHelper" })
            {
                Assert.True(Logged(line), line);
            }
            Assert.NotNull(GameObject.Find("UILogo(Clone)"));
            // Taken before the scene change so that the check after it can prove the same instance
            // is handed back.
            MySwitchScene switchScene = gbb.GetUIManager.SwitchScene();
            // Four seconds of engine time is all the test allows for the logo to give way to a map
            // scene.
            EngineLoop.Run(4f);

            Assert.StartsWith("map", SceneManager.GetActiveScene().name);
            Assert.Null(GameObject.Find("UILogo(Clone)"));
            Assert.Same(switchScene, gbb.GetUIManager.SwitchScene());
            Assert.False(switchScene.gameObject.activeSelf);
            BaseGameMode mode = BaseGameMode.Instance;
            // Assert.Equal on Vector3 goes through Equals, which compares exactly rather than with
            // the tolerance of ==.
            Assert.Equal(mode.spawnPoint.position, mode.person.transform.position);
            UIStart start = Object.FindObjectOfType<UIStart>();
            Assert.Same(mode.person, start.player);
            Assert.Equal("PLAY", start.lab_Play.text);
            Assert.Equal("logo-english", start.spr_Logo.spriteName);
            Assert.Equal(1, Data.language);
        }

        [Fact]
        public void AChineseSystemGetsTheMenuAndCarNamesInChinese()
        {
            // Set before booting, because the language is chosen during boot; Chinese gives
            // language 2.
            Application.systemLanguage = SystemLanguage.ChineseSimplified;
            BootToMenu();
            UIStart start = Object.FindObjectOfType<UIStart>();
            Assert.Equal(2, Data.language);
            Assert.Equal("开始", start.lab_Play.text);
            Assert.Equal("logo-chinese", start.spr_Logo.spriteName);
            foreach (UILabel label in new[] { start.lab_Settings, start.lab_Select, start.lab_Ranking, start.lab_Battle })
            {
                // "None" is what GetString gives for a missing key under language 2, so this
                // checks that each label has a real translation.
                Assert.NotEqual("None", label.text);
            }
            foreach (Assets.Game.Scripts.Model.CarModel car in GlobalRes.Instance.CarModels)
            {
                Assert.NotEqual("None", LanguageHelper.Instance.GetString(car.name_EN));
            }
        }

        /// <summary>
        /// Language 1 hands back the key itself, even an unknown one; language 2 looks the key up
        /// and falls back to "None".
        /// </summary>
        [Theory]
        [InlineData(1, "PLAY", "PLAY")]
        [InlineData(2, "PLAY", "开始")]
        [InlineData(1, "NO SUCH KEY", "NO SUCH KEY")]
        [InlineData(2, "NO SUCH KEY", "None")]
        public void LanguageOneIsTheKeyAndTwoIsTheTextOrNone(int language, string key, string text)
        {
            Boot();
            Data.language = language;
            Assert.Equal(text, LanguageHelper.Instance.GetString(key));
        }

        [Theory]
        [InlineData("ShIt", true)]
        [InlineData("Racer", false)]
        public void BadWordsAreFoundInAnyCase(string text, bool bad)
        {
            Boot();
            Assert.Equal(bad, BadWordFilterHelper.Instance.IsContainsBadWord(text));
        }

        [Theory]
        [InlineData(1, 15)]
        [InlineData(3, 60)]
        [InlineData(6, 480)]
        [InlineData(7, 960)]
        public void TheFreeGoldWaitGrowsWithEachClaim(int claims, int minutes)
        {
            Assert.Equal(minutes, ConstValue.GetNextIntervalMinute(claims));
        }

        /// <summary>
        /// -1 means no car is selected, so each call picks an owned id at random. Thirty draws miss
        /// one of the three ids with a chance of about 3·(2/3)^30 ≈ 1.6e-5.
        /// </summary>
        [Theory]
        [InlineData(-1)]
        [InlineData(3)]
        public void TheSelectedCarOrARandomOwnedOne(int selected)
        {
            Boot();
            Data.ownedCarIDs = new List<int> { 1, 3, 4 };
            Data.selectCarID = selected;
            var ids = new HashSet<int>();
            for (int i = 0; i < 30; i++)
            {
                ids.Add(BaseGameMode.GetSelectCarID());
            }
            Assert.Subset(new HashSet<int>(Data.ownedCarIDs), ids);
            Assert.Equal(selected == -1 ? 3 : 1, ids.Count);
        }

        [Theory]
        [InlineData(1, 1)]
        [InlineData(3, 3)]
        [InlineData(-1, 10)]
        public void TimersRepeatTheirCountOrForever(int loop, int calls)
        {
            var timers = new TimerManager();
            int n = 0;
            timers.Regist(t => n++, 0.5f, loop);
            for (int i = 0; i < 20; i++)
            {
                timers.Update(0.25f);
            }
            Assert.Equal(calls, n);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AClosedScreenIsKeptAndAClearedOneIsMadeAgain(bool clear)
        {
            Boot();
            GameObject first = gbb.GetUIManager.OpenUI("UIGetGold");
            if (clear)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(first);
            }
            else
            {
                gbb.GetUIManager.CloseUI(first);
            }
            // One frame passes so that the destroy has taken effect before first is compared with
            // null.
            EngineLoop.Frame(1 / 30f);
            Assert.Equal(clear, first == null);
            // When the screen is cleared, first is null, and !clear short-circuits before first is
            // touched.
            Assert.False(!clear && first.activeSelf);
            GameObject again = gbb.GetUIManager.OpenUI("UIGetGold");
            Assert.Equal(!clear, ReferenceEquals(first, again));
            Assert.True(again.activeInHierarchy);
            Assert.Same(gbb.GetUIManager.uiRoot, again.transform.parent);
        }
    }
}
