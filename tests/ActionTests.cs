// The action games, played through their scenes: the flying bird, the rocket roll and the
// running boy.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    public class ActionTests
    {
        // The flying bird: a press launches it, then each press spends a lift arrow on a jump.

        private static int LiftArrows => Enumerable.Range(0, 5).Count(i => Play.Shown("liftArrow" + i));

        /// <summary>
        /// This is the bird's vertical speed. The tests read a value above 5 as a jump just made,
        /// and compare readings before and after a press to see whether that press did anything.
        /// </summary>
        private static float Rise => Play.Get<Rigidbody2D>("bird").velocity.y;

        [Fact]
        public void TheBirdFlapsOverTheCloudRidesTheRocketPastThePaperAndGlidesToAWin()
        {
            // After the second flap the bird must be a child of the object named rocket; that is
            // how riding the rocket is checked.
            var play = new Play("cap6game2").Do("press", "release", "wait 1.1", "press", "release", "wait 3");
            Assert.Equal("rocket", Play.Find("bird").transform.parent.name);
            play.Do("wait 1.9", "press", "release", "wait 2");
            Assert.Equal(3, Play.Lives);
            play.Do("wait 4");
            play.Ends("won");
        }

        [Fact]
        public void APressSpendsALiftArrowOnAJumpAndWithNoneLeftDoesNothing()
        {
            // One press shows two lift arrows, and the 1.1 s wait must log a collected arrow.
            // Since the loop then expects 2, 1 and 0 after its three jumps, the collected arrow
            // brings the count to three.
            var play = new Play("cap6game2").Do("press", "release");
            Assert.Equal(2, LiftArrows);
            play.Do("wait 1.1");
            Assert.True(play.Logged("Collect lift arrow"));
            for (int left = 2; left >= 0; left--)
            {
                play.Do("wait 0.3", "press", "release");
                Assert.True(Rise > 5);
                Assert.Equal(left, LiftArrows);
            }
            // With no arrow left, the speed 0.6 s into the fall is the baseline. A press that did
            // anything would raise it, yet the speed must keep dropping.
            play.Do("wait 0.6");
            float falling = Rise;
            play.Do("press", "release");
            Assert.True(Rise < falling);
        }

        [Fact]
        public void ACloudAndEachFallCostOneLifeAndTheLastLosesTheBird()
        {
            // One press and 2.2 s must end on one life with the cloud's collider off, so the cloud
            // cannot cost again. The bird must still be above -3.5.
            var play = new Play("cap6game2").Do("press", "release", "wait 2.2");
            Assert.Equal(1, Play.Lives);
            Assert.False(Play.Get<Collider2D>("cloud").enabled);
            Assert.True(Play.Find("bird").transform.position.y > -3.5f);
            play.Do("wait 2");
            Assert.False(Play.Shown("bird"));
            play.Do("wait 1");
            play.Ends("lost");
        }

        // The rocket roll: holding the button pulls the rocket toward the pointer and burns fuel.

        private static float Fuel => Play.Get<EduUtils.Visual.ObjectSequenceNumberDisplay>("fuel").currentNumber;

        [Fact]
        public void TheRocketReachesBothFlagsRefuellingOnTheSecondPadToAWinAndBreaksOnItsWallWhenEmpty()
        {
            // The holds aim at (6, -0.5) and then at (6, -3.2). Together they must reach the first
            // level's end, which is checked by its log line.
            var play = new Play("cap6game3").Do("press 6 -0.5", "wait 1.1", "release", "press 6 -3.2", "wait 1", "release");
            Assert.True(play.Logged("LEVEL DONE!"));
            // Off the fuel pad, the last of the fuel drives the rocket into the wall.
            play.Do("wait 0.8", "press -3 -2.5", "wait 0.8", "release", "wait 1.5");
            Assert.Equal(2, Play.Lives);
            play.Do("wait 3.5");
            // After 3.5 s the rocket must be a child of level2(Clone), with the fuel display back
            // at 100. This is how the move to the second level and its refuel are checked.
            Assert.Equal("level2(Clone)", Play.Find("rocket").transform.parent.name);
            Assert.Equal(100, Fuel);
            play.Do("press 6 2.5", "wait 1.1", "release", "press 6 -3.2", "wait 1.1", "release");
            Assert.True(play.Logged("END GAME GOOD!"));
            play.Ends("won");
        }

        [Fact]
        public void EachFastCrashCostsALifeAndRestartsTheLevelUntilNoneAreLeft()
        {
            // Holding toward (0, -6) for a second makes a crash that costs a life. The rocket must
            // then be back within 0.05 of (-6, -3.35) with full fuel.
            var play = new Play("cap6game3").Do("press 0 -6", "wait 1", "release", "wait 2.5");
            Assert.Equal(2, Play.Lives);
            Assert.True((Play.Find("rocket").transform.position - new Vector3(-6, -3.35f, 0)).magnitude < 0.05f);
            Assert.Equal(100, Fuel);
            play.Do("press 0 -6", "wait 1", "release", "wait 2.5", "press 0 -6", "wait 1", "release", "wait 1");
            play.Ends("lost");
        }

        [Fact]
        public void AnEmptyRocketLeavingTheScreenLosesALife()
        {
            var play = new Play("cap6game3").Do("press 6 5", "wait 3", "release");
            Assert.True(play.Logged("No more fuel!"));
            Assert.Equal(2, Play.Lives);
        }

        [Fact]
        public void AFuelledRocketOffScreenIsWarnedThenLosesALifeOnceTheDelayRunsOut()
        {
            // The hold aims at (20, 2). A second after release the danger sign shows with lives
            // still at 3. A second later a life is gone while fuel remains, so the loss comes from
            // the delay and not from an empty tank.
            var play = new Play("cap6game3").Do("press 20 2", "wait 1", "release", "wait 1");
            Assert.True(Play.Shown("danger"));
            Assert.Equal(3, Play.Lives);
            play.Do("wait 1");
            Assert.Equal(2, Play.Lives);
            Assert.True(Fuel > 0);
        }

        // The running boy: he runs by himself; hazards ahead are jumped or slid under.

        private static Transform Boy => Play.Find("boy").transform;

        [Fact]
        public void TheBoyJumpsTheObstaclesAndSlidesUnderTheBeesToAWin()
        {
            var play = new Play("cap6game4");
            var passed = new System.Collections.Generic.HashSet<Collider2D>();
            // Acts like a player for at most 100 steps while the scene lasts. The target is the
            // nearest active trigger ahead of the boy that has not yet been passed. A circle
            // collider is taken as a bee and slid under with DownArrow; any other trigger is
            // jumped with Space.
            for (int i = 0; i < 100 && play.Scene == "cap6game4"; i++)
            {
                float x = Boy.position.x;
                Collider2D next = EngineHost.Objects.Select(go => go.GetComponent<Collider2D>())
                    .Where(c => c != null && c.isTrigger && c.gameObject.activeInHierarchy && c.bounds.center.x > x && !passed.Contains(c))
                    .OrderBy(c => c.bounds.center.x).FirstOrDefault();
                float gap = next == null ? 99 : next.bounds.center.x - x;
                bool bee = next is CircleCollider2D;
                // The target is still too far to act on (over 6 units for a bee, 4 otherwise), so
                // wait until it is about 5 or 3.5 units ahead, capped at one second. A box 9 units
                // on gives (9 - 3.5) / 5 = 1.1, capped to 1.00. A box 5 units on gives 0.30. No
                // target gives a gap of 99 and a wait of 1.
                if (gap > (bee ? 6 : 4))
                {
                    // Invariant formatting keeps a dot as the decimal separator whatever the
                    // machine's culture.
                    play.Do(System.FormattableString.Invariant($"wait {System.Math.Min(1, (gap - (bee ? 5 : 3.5f)) / 5):0.00}"));
                    continue;
                }
                play.Do(bee ? "key DownArrow" : "key Space");
                passed.Add(next);
            }
            play.Ends("won");
            Assert.Contains(passed, c => c is CircleCollider2D);
            Assert.Contains(passed, c => c is BoxCollider2D);
        }

        [Fact]
        public void TheCityHousesStandApartEvenWhereNoSecondHouseFollows()
        {
            new Play("cap6game4").Do("wait 0.5");
            // Half a second in, the house clones' x positions are sorted, and each neighbouring
            // pair must be at least 10 apart. With one house or none there are no pairs, and the
            // check passes.
            float[] houses = EngineHost.Objects.Where(go => go.name == "house(Clone)").Select(go => go.transform.position.x).OrderBy(x => x).ToArray();
            Assert.All(houses.Zip(houses.Skip(1)), pair => Assert.True(pair.Second - pair.First >= 10));
        }

        [Fact]
        public void TheBoyJumpsOnceMoreInTheAirAndSlidesOnlyOnTheGround()
        {
            var play = new Play("cap6game4").Do("wait 0.1", "key Space", "wait 0.3", "key Space");
            Rigidbody2D body = Boy.GetComponent<Rigidbody2D>();
            Assert.True(body.velocity.y > 6);
            // A third Space and a DownArrow, both in the air, must drop the speed below 6, so
            // there is no third jump. The box must keep its 3.4 height, so there is no slide.
            play.Do("wait 0.2", "key Space", "key DownArrow");
            Assert.True(body.velocity.y < 6);
            BoxCollider2D box = Boy.GetComponent<BoxCollider2D>();
            Assert.Equal(3.4f, box.size.y);
            // On the ground, DownArrow shrinks the box below 3; 2.6 s later it is back to 3.4.
            play.Do("wait 2", "key DownArrow");
            Assert.True(box.size.y < 3);
            play.Do("wait 2.6");
            Assert.Equal(3.4f, box.size.y);
        }

        [Fact]
        public void TheLastLifeLostJustBeforeTheEndStillLoses()
        {
            // Seed 11: a bee to slide under, then three hazards, the last at x 588.4.
            var play = new Play("cap6game4", seed: 11).Do("wait 5.8", "key DownArrow", "wait 13.8");
            Assert.Equal(0, Play.Lives);
            play.Do("wait 1").Ends("lost");
        }

        [Fact]
        public void EveryHazardHitsAStillBoyWhoThenRunsOnDeafToKeysAndLoses()
        {
            var play = new Play("cap6game4");
            for (int i = 0; i < 40 && Play.Lives > 0; i++) play.Do("wait 0.5");
            float y = Boy.position.y, x = Boy.position.x;
            // Space must now do nothing: 0.3 s later the height matches to two decimals while the
            // boy has still moved on in x.
            play.Do("key Space", "wait 0.3");
            Assert.Equal(y, Boy.position.y, 2);
            Assert.True(Boy.position.x > x);
            play.Do("wait 1");
            play.Ends("lost");
        }
    }
}
