using Assets.Game.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveDataTests : World
    {
        [Fact]
        public void SavedDataIsReadBackAfterARestart()
        {
            GameLocalDataHelper.Instance.Read();
            Data.gold = 1234;
            Data.ownedCarIDs.Add(3);
            Data.nickname = "Racer";
            GameLocalDataHelper.Instance.Save();
            EngineLoop.ResetWorld();

            GameLocalDataHelper.Instance.Read();

            Assert.Equal(1234, Data.gold);
            Assert.Equal(new[] { 1, 3 }, Data.ownedCarIDs);
            Assert.Equal("Racer", Data.nickname);
        }
    }
}
