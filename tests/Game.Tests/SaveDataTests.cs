using System.Text.RegularExpressions;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveDataTests : World
    {
        [Fact]
        public void TheNextBootReadsWhatThisRunSaved()
        {
            Boot();
            Data.gold = 1234;
            Data.ownedCarIDs.Add(3);
            Data.isEnableListener = false;
            Data.nickname = "Racer";
            GameLocalDataHelper.Instance.Save();
            // Live objects go, but the saved prefs stay, so the next boot has only what Save
            // wrote.
            EngineLoop.ResetWorld();

            BootToMenu();

            // Car 1 is owned by default, and the added car 3 follows it.
            Assert.Equal(new[] { 1, 3 }, Data.ownedCarIDs);
            Assert.Equal("Racer", Data.nickname);
            // A saved isEnableListener of false comes back as a volume of 0 at boot.
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("1234", Object.FindObjectOfType<UIStart>().lab_Gold.text);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("{\"gold\":")]
        public void NoSaveOrABrokenOneGivesTheDefaults(string json)
        {
            if (json != null)
            {
                PlayerPrefs.SetString("_data", json);
            }
            GameLocalDataHelper.Instance.Read();

            // With no save there is nothing to fail on, so only the broken JSON logs the warning.
            Assert.Equal(json != null, Logged("Warning: [GameLocalData]:Read Error"));
            Assert.Equal(0, Data.gold);
            Assert.Equal(new[] { 1 }, Data.ownedCarIDs);
            Assert.Equal(-1, Data.selectCarID);
            Assert.True(Data.isEnableListener);
            // The default nickname is P followed by four digits.
            Assert.Matches(new Regex(@"^P\d{4}$"), Data.nickname);
        }
    }
}
