/*
 * Tests of the computer's car: its state machine, checked through the "[FSMSystem]" lines it logs,
 * its steering actions, the Reverse item buff, the jar it carries in collection mode, and the
 * map's breakable vase and bumper. Each test boots to the menu, then either taps Play or drives
 * the scene itself, stepping it with EngineLoop and faking touches between named objects with
 * Commands.Contact. The computer is looked up by name on every read, so it is always the one in
 * the currently loaded scene. still() turns off the computer's own update and resets it, so an
 * action object ticked by the test is the only thing moving it.
 */
using Assets.Game.Scripts.Buff;
using Assets.Game.Scripts.Effect;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Player.Computer;
using Assets.Game.Scripts.Player.Computer.Action;
using Assets.Game.Scripts.Player.Person;
using ELROREL.Core.Tool;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    public class CarTests : World
    {
        static Computer computer { get { return GameObject.Find("Computer").GetComponent<Computer>(); } }
        static Person person { get { return BaseGameMode.Instance.person; } }
        static Vector3 pos(Component c) { return c.transform.position; }

        // the scene's computer back at its start, its own states stopped
        static Computer still()
        {
            BootToMenu();
            Computer c = computer;
            // A disabled component gets no Update from Unity, so its own states stop running, and
            // Reset then puts it back at its start.
            c.enabled = false;
            c.Reset();
            return c;
        }

        static void RunUntil(System.Func<bool> done)
        {
            // Capped at 600 steps, 20 seconds of game time at 1/30 each. It returns quietly on
            // timeout, so the caller's own asserts decide whether the condition was reached.
            for (int i = 0; i < 600 && !done(); i++)
            {
                EngineLoop.Frame(1 / 30f);
            }
        }

        [Fact]
        public void ComputerGoesForTheItemThenDrivesAtThePersonAndGivesUpItsJar()
        {
            BootToMenu();
            Tap("but_Play");
            RunUntil(() => BaseGameMode.Instance.isPlaying);
            Assert.True(Logged("[FSMSystem]: Wait --DiscoveryItem--> FindItem"));
            Assert.True(Vector3.Distance(pos(computer), new Vector3(-6, 0.5f, 6)) < 12);

            // When the person's car touches the item, the person takes the Reverse buff and the
            // item object is removed.
            Commands.Contact("Car(Clone)", "Item");
            Assert.Equal(BuffType.Reverse, person.GetBuffType());
            Assert.Null(GameObject.Find("Item"));
            // The gap is recorded before the chase, so the check after it can require the computer
            // to have closed in by at least 2 units.
            float far = Vector3.Distance(pos(computer), pos(person));
            // Waits for the whole cycle to end in NeedRest; the next two asserts only check that
            // its earlier steps were logged on the way.
            RunUntil(() => Logged("CollisionTarget --NeedRest--> Wait"));
            Assert.True(Logged("Wait --DiscoveryTarget--> FindTarget"));
            Assert.True(Logged("FindTarget --CanCollision--> CollisionTarget"));
            Assert.True(Vector3.Distance(pos(computer), pos(person)) < far - 2);

            Commands.Contact("Computer", "Car(Clone)");
            Assert.Same(person, computer.lastCollisionPlayer);
        }

        [Theory]
        [InlineData(GameModeType.CollectionMode, true)]
        [InlineData(GameModeType.EndlessMode, false)]
        public void OnlyInCollectionModeComputersCarryAJarThatScoresWhenThePersonHitsIt(GameModeType type, bool jars)
        {
            BootToMenu();
            // The mode is chosen before map1 is loaded so that the loaded scene sets up that mode;
            // before Play, no jar exists in either mode.
            BaseGameMode.SelectGameModeType = type;
            ELROREL.Core.Manager.LoadHelper.LoadScene("map1", null);
            EngineLoop.Run(1f);
            Assert.Null(computer.goldJar);
            Tap("but_Play");
            RunUntil(() => BaseGameMode.Instance.isPlaying);
            Assert.Equal(jars, computer.goldJar != null);
            Commands.Contact("Computer", "Car(Clone)");
            // Hitting the computer scores only when it carries a jar, and the jar is gone
            // afterwards.
            Assert.Equal(jars ? 1 : 0, BaseGameMode.Instance.score);
            Assert.True(computer.goldJar == null);
            // knocked off, it comes back with a new jar
            Commands.Contact("Computer", "Boundary");
            EngineLoop.Run(2.5f);
            // Knocking the computer off adds one point in both modes. Collection mode: 1 + 1 = 2;
            // endless mode: 0 + 1 = 1. After 2.5 s only the collection-mode computer has a jar
            // again.
            Assert.Equal(jars ? 2 : 1, BaseGameMode.Instance.score);
            Assert.Equal(jars, computer.goldJar != null);
        }

        [Fact]
        public void ReverseItemDrivesTheComputerMadForSixSeconds()
        {
            BootToMenu();
            // The computer picking up the item itself switches its state machine to Insanity,
            // clears the item manager's item and spawns a ReverseEntity.
            Commands.Contact("Computer", "Item");
            Assert.Equal(StateID.Insanity, computer.fsmSystem.currentState.id);
            Assert.Null(ItemManager.Instance.item);
            ReverseEntity entity = Object.FindObjectOfType<ReverseEntity>();
            // At 5.5 s the buff still holds and the entity sits exactly on the computer.
            EngineLoop.Run(5.5f);
            Assert.Equal(pos(computer), pos(entity));
            Assert.Equal(BuffType.Reverse, computer.GetBuffType());
            // By 6.1 s the buff has ended, the state is back to Wait and the entity is gone, so
            // the effect ends between 5.5 and 6.1 seconds.
            EngineLoop.Run(0.6f);
            Assert.Equal(BuffType.None, computer.GetBuffType());
            Assert.Equal(StateID.Wait, computer.fsmSystem.currentState.id);
            Assert.Null(Object.FindObjectOfType<ReverseEntity>());
        }

        // Steps from a fresh Wait (the item path and the chase are the first test's): a TransitionID performs it,
        // a word changes the scene; then the logged transitions.
        [Theory]
        [InlineData("hide", "Wait --NullTarget--> Wait")]
        [InlineData("far back", "Wait --InTheTroubles--> OutTroubles|OutTroubles --Recovery--> Wait")]
        [InlineData("reverse", "Wait --Insanity--> Insanity|Insanity --Recovery--> Wait")]
        [InlineData("DiscoveryItem noitem", "FindItem --NullTarget--> Wait")]
        [InlineData("DiscoveryItem FollowPathComplete itemfar DiscoveryItem", "FindItem --NotFindPath--> Wait")]
        [InlineData("DiscoveryTarget hide", "FindTarget --NullTarget--> Wait")]
        [InlineData("notime DiscoveryTarget", "FindTarget --NeedRest--> Wait")]
        [InlineData("narrow DiscoveryTarget", "FindTarget --NotFindPath--> Wait")]
        [InlineData("DiscoveryTarget reverse", "FindTarget --Insanity--> Insanity")]
        [InlineData("DiscoveryTarget CanCollision hide", "CollisionTarget --NullTarget--> Wait")]
        public void StatesTakeTheirTransitions(string steps, string logs)
        {
            BootToMenu();
            Computer c = computer;
            c.isNeedDiscoveryItem = false;
            c.Reset();
            c.SetTarget(person);
            // The log count is marked before the steps run, so the asserts only see lines written
            // by these steps and not the boot's.
            int from = Debug.lines.Count;
            foreach (string step in steps.Split(' '))
            {
                switch (step)
                {
                    case "hide": person.gameObject.SetActive(false); break;
                    case "far": c.transform.position = new Vector3(20, 0.5f, 0); break;
                    case "back": EngineLoop.Run(3.5f); c.transform.position = new Vector3(0, 0.5f, 6); break;
                    // Sends the buff to the state machine as a message whose id is
                    // BuffType.Reverse cast to int.
                    case "reverse": c.fsmSystem.MessageHandler(new FSMMessage((int)BuffType.Reverse, null)); break;
                    case "noitem": Object.Destroy(GameObject.Find("Item")); break;
                    case "itemfar": GameObject.Find("Item").transform.position = new Vector3(40, 0.5f, 0); break;
                    case "notime": c.findMinTime = c.findMaxTime = 0; break;
                    case "narrow": NavMesh.walkableArea = new Bounds(pos(c), new Vector3(4, 4, 4)); break;
                    // Any other word is read as a TransitionID name, e.g. "CanCollision" calls
                    // PerformTransition(TransitionID.CanCollision); Enum.Parse throws on a word
                    // that is not a member.
                    default: c.PerformTransition((TransitionID)System.Enum.Parse(typeof(TransitionID), step)); break;
                }
            }
            // After 3.5 s each '|'-separated transition must be among the new log lines; other
            // lines may sit between them.
            EngineLoop.Run(3.5f);
            foreach (string log in logs.Split('|'))
            {
                Assert.Contains("[FSMSystem]: " + log, Debug.lines.GetRange(from, Debug.lines.Count - from));
            }
        }

        [Theory]
        [InlineData(5, 1)]
        [InlineData(-5, -1)]
        [InlineData(0, 0)]
        public void FaceToTargetTurnsTowardsTheTarget(float x, int sign)
        {
            Computer c = still();
            // The target is 1 ahead and x to the side. x = 5 turns with positive y angular
            // velocity, x = -5 with negative, and x = 0 is already straight ahead.
            bool faced = new FaceToTarget(c, pos(c) + new Vector3(x, 0, 1), 10).Tick(1 / 30f);
            Assert.Equal(sign, System.Math.Sign(c.controller.myRigidbody.angularVelocity.y));
            // Tick returns true only when no turn was needed.
            Assert.Equal(sign == 0, faced);
        }

        [Fact]
        public void FollowPathWalksItsCorners()
        {
            Computer c = still();
            // Two corners: 4 units back, then 4 to the left of that. The closest approach to the
            // first corner is tracked so the test proves the car passed through it and did not cut
            // straight to the second.
            Vector3[] corners = { pos(c) + new Vector3(0, 0, -4), pos(c) + new Vector3(-4, 0, -4) };
            FollowPath path = new FollowPath(c, corners);
            float nearFirst = 99;
            int frames = 0;
            for (; frames < 600 && !path.Tick(1 / 30f); frames++)
            {
                EngineLoop.Frame(1 / 30f);
                nearFirst = Mathf.Min(nearFirst, Vector3.Distance(pos(c), corners[0]));
            }
            Assert.True(frames < 600);
            // The 600-frame cap and the 0.6 tolerance bound both the time taken and how close each
            // corner must be reached.
            Assert.True(nearFirst <= 0.6f);
            Assert.True(Vector3.Distance(pos(c), corners[1]) <= 0.6f);
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(6, false)]
        public void ForwardIsCappedByTheMaxVelocity(float speed, bool pushed)
        {
            Computer c = still();
            Rigidbody body = c.controller.myRigidbody;
            body.velocity = Vector3.forward * speed;
            new Forward(c).Tick(1 / 30f);
            // From rest one tick adds forward speed; at 6 nothing is added, so 6 is at or above
            // the cap.
            Assert.Equal(pushed, body.velocity.z > speed);
        }

        [Theory]
        [InlineData(10, 3, false)]
        [InlineData(10, 4, true)]
        [InlineData(0, 9, false)]
        public void TheMapsVaseBreaksOnlyWhenHitHarderThanItsBrokenForce(float brokenForce, float speed, bool breaks)
        {
            still();
            // The impact is taken from the person's car velocity set just before the contact. With
            // brokenForce 10, speed 3 leaves the vase whole and speed 4 breaks it.
            GameObject.Find("Vase").GetComponent<Scenery>().brokenForce = brokenForce;
            person.controller.myRigidbody.velocity = Vector3.forward * speed;
            Commands.Contact("Vase", "Car(Clone)");
            Broken broken = Object.FindObjectOfType<Broken>();
            Assert.Equal(breaks, broken != null);
            // The outcome is checked both ways: a Broken exists exactly when the Vase object is
            // gone.
            Assert.Equal(!breaks, GameObject.Find("Vase") != null);
            if (breaks)
            {
                // The pieces take a red material colour and a particle start size of 0.3, and
                // their particles are playing.
                Assert.Equal(Color.red, broken.brokenRenderer.material.GetColor("_Color"));
                Assert.Equal(0.3f, broken.brokenParticleSystem.main.startSize.constant);
                Assert.True(broken.brokenParticleSystem.isPlaying);
            }
        }

        [Fact]
        public void TheVaseDropsAtTheBoundaryAndACarHittingTheBumperPlaysItsEffect()
        {
            still();
            // A vase falling on the boundary is removed and the brush effect appears at (6, 0.5,
            // -6).
            Commands.Contact("Vase", "Boundary");
            Assert.Null(GameObject.Find("Vase"));
            Assert.Equal(new Vector3(6, 0.5f, -6), GameObject.Find("Effect_BrushPlayer(Clone)").transform.position);
            // A car touching the bumper spawns its Broken effect at the person's position.
            Commands.Contact("Car(Clone)", "Bumper");
            Assert.Equal(pos(person), Object.FindObjectOfType<Broken>().transform.position);
        }
    }
}
