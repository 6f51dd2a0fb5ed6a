using System;
using System.IO;
using Assets.Game.Scripts.Data;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The engine stand-in is one shared world: every test starts from a fresh one, with its save
    /// data in a folder of its own.
    /// </summary>
    public abstract class World : IDisposable
    {
        protected World()
        {
            EngineLoop.ResetWorld();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "BumperCarsTests", Guid.NewGuid().ToString("N"));
            UnityEngine.Random.InitState(7);
        }

        /// <summary>Boots the game as the player does: the first scene with the start module.</summary>
        protected static void Boot()
        {
            Scenes.Boot();
            EngineLoop.Frame(1 / 30f);
        }

        /// <summary>Boots and waits until the logo has loaded a map and the main menu is open.</summary>
        protected static void BootToMenu()
        {
            Boot();
            EngineLoop.Run(4f);
        }

        protected static GameLocalData Data
        {
            get { return GameLocalDataHelper.Instance.data; }
        }

        protected static void Tap(string name)
        {
            Assert.NotNull(GameObject.Find(name));
            Commands.Tap(name);
        }

        /// <summary>A finger drawn across the car list, as the example's drag and release.</summary>
        protected static void Swipe(float dx)
        {
            Commands.Drag("ScrollView3D(Clone)", dx, 0);
            Commands.Release("ScrollView3D(Clone)");
        }

        protected static bool Logged(string text)
        {
            return Debug.lines.Exists(l => l.Contains(text));
        }

        public void Dispose()
        {
            Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Error:") && !l.Contains(" | "));
            EngineLoop.ResetWorld();
        }
    }
}
