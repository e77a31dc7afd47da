// Moving parts and their hits, the book's page areas, keys kept as files: called directly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EduUtils.Characters;
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using Mate3.Example;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;
using Store = AndroidSecondaryStorage;

namespace Mate3.Tests
{
    public partial class PartsTests
    {
        /// <summary>Cosine of the enemy's sharpest turn in ten frames over an obstacle of that tag.</summary>
        private float EnemyCourse(string obstacleTag)
        {
            // Each call rebuilds the session with seed 1, so the three courses compared in the
            // test differ only in the tag given to the obstacle.
            Fresh();
            // The enemy tells obstacles apart by tag alone, because the same box is placed at the
            // same spot in every run.
            Make.Box("rock", null, 0, 0, 30, 30).tag = obstacleTag;
            Transform enemy = Make.Add<Enemy>(Make.Obj("enemy"), "tSpeed", 0.5f).transform;
            var at = new List<Vector3>();
            // Twelve positions give eleven steps, and so ten turns between consecutive steps for
            // the measure below.
            for (int i = 0; i < 12; i++)
            {
                RunFrame();
                at.Add(enemy.position);
            }
            // Pins the drift to 0.01 units per frame to four decimals, so a straight course can't
            // come from an enemy that barely moves.
            Assert.Equal(0.01f, (at[2] - at[1]).magnitude, 4);
            // For each i from 1 to 10 this is the dot product of the unit directions of step i−1→i
            // and step i→i+1, which is 1 for no turn. Min keeps the sharpest turn, and index i+1
            // reaches at most 11, the last recorded position.
            return Enumerable.Range(1, 10).Min(i => Vector3.Dot((at[i] - at[i - 1]).normalized, (at[i + 1] - at[i]).normalized));
        }

        [Fact]
        public void AnEnemyDriftsAndTurnsWhenItTouchesAnythingButTheRocket()
        {
            // Above 0.9999 means no turn wider than about 0.8 degrees: another enemy, or the tag
            // "racheta", leaves the course straight.
            Assert.True(EnemyCourse("racheta") > 0.9999f);
            Assert.True(EnemyCourse("enemy") > 0.9999f);
            // Below 0.98 means a turn of more than about 11.5 degrees somewhere in the ten frames
            // over an untagged box.
            Assert.True(EnemyCourse("Untagged") < 0.98f);
        }

        [Fact]
        public void AMovableTargetWandersWithinItsRadiusOfWhereItStarted()
        {
            Fresh();
            // The target starts at (2, 1), which is the point every distance below is taken from,
            // with a radius of 1.5.
            Transform target = Make.Add<MovableTarget>(Make.Obj("target", null, 2, 1), "radius", 1.5f).transform;
            var far = new List<float>();
            for (int i = 0; i < 300; i++)
            {
                RunFrame();
                far.Add(Vector3.Distance(new Vector3(2, 1, 0), target.position));
            }
            // The largest distance over 300 frames must lie between 0.5 and 1.5, so the target
            // moves away at least half a unit but never leaves its radius.
            Assert.InRange(far.Max(), 0.5f, 1.5f);
            // The last two distances differ, so the target is still moving at the end rather than
            // having settled.
            Assert.NotEqual(far[^1], far[^2]);
        }

        [Fact]
        public void FlappyFlapsOnATapButNotOnTheCloseButton()
        {
            Fresh();
            GameObject close = Make.CloseButton(), bird = Make.Obj("bird");
            // The close button's script name is listed as a hit exception, so taps that land on
            // that button must not make the bird flap.
            var flappy = Make.Add<FlappyChar>(bird, "forceToAdd", 1000f, "hitExceptionScriptNames", new[] { "Mate3GameCloseButton" });
            var body = bird.GetComponent<Rigidbody2D>();
            RunFrame();
            // Before Init the body stays kinematic.
            Assert.True(body.isKinematic);

            flappy.Init();
            body.rotation = 80;
            RunFrame();
            // After Init and one frame the bird moves right at 4, and the 80-degree tilt set just
            // above comes back as 45.
            Assert.Equal(4, body.velocity.x);
            Assert.Equal(45, body.rotation, 3);
            Press(close.transform.position);
            RunFrame();
            // A press on the close button gives no lift, so the bird is falling.
            Assert.True(body.velocity.y < 0);
            // The button is released first so that the next press is a new down.
            Press(new Vector3(-5, -3, 0), false);
            Press(new Vector3(-5, -3, 0));
            RunFrame();
            Assert.True(body.velocity.y > 0);
        }

        /// <summary>
        /// Gravity is turned off so that velocities in the tests change only through the rocket's
        /// own code, and the collider lets it take trigger and hit callbacks.
        /// </summary>
        private static RocketChar Rocket(params object[] fields)
        {
            GameObject go = Make.Obj("rocket");
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<BoxCollider2D>();
            return Wake<RocketChar>(go, fields);
        }

        [Fact]
        public void TheRocketSlidesShortOfItsBoundsAndReportsWhatItMeets()
        {
            Fresh();
            GameObject arrow = Make.Obj("arrow");
            RocketChar rocket = Rocket("minX", -0.05f, "maxX", 1f, "horizontalSpeed", 1f, "leftArrow", arrow);
            // The left arrow is inactive as soon as the rocket wakes.
            Assert.False(arrow.activeSelf);
            SetKey(KeyCode.LeftArrow, true);
            RunFrames(5);
            // Five frames of LeftArrow leave it at −0.04, short of minX −0.05.
            Assert.Equal(-0.04f, rocket.transform.position.x, 4);
            SetKey(KeyCode.LeftArrow, false);
            rocket.canMove = false;
            SetKey(KeyCode.D, true);
            RunFrames(5);
            // With canMove false, holding D for five frames leaves the position unchanged.
            Assert.Equal(-0.04f, rocket.transform.position.x, 4);

            var met = new List<string>();
            rocket.RocketCharTriggered += (r, c) => met.Add("trigger " + c.name);
            rocket.RocketCharHit += (r, c, col) => met.Add("hit " + c.name);
            // The star at x 3 is a trigger and the wall at x −3 is solid, so one contact raises
            // RocketCharTriggered and the other RocketCharHit.
            Make.Box("star", null, 3, 0).GetComponent<BoxCollider2D>().isTrigger = true;
            Make.Box("wall", null, -3, 0);
            rocket.transform.position = new Vector3(3, 0, 0);
            RunFrame();
            // The rocket is moved next to the wall so that the following frame reports a hit.
            rocket.transform.position = new Vector3(-2.2f, 0, 0);
            RunFrame();
            // Exactly one event of each kind, in the order the contacts happened.
            Assert.Equal(new[] { "trigger star", "hit wall" }, met);
        }

        [Fact]
        public void ARocketJumpAddsOnlyTheForceItLacksAndAFallIsStoppedFirst()
        {
            Fresh();
            RocketChar rocket = Rocket();
            Rigidbody2D body = rocket.body;
            // From (0, 5) the jump tops the upward speed up to 10; from (0, 12) it adds nothing,
            // since 12 already exceeds 10; from (3, −2) the fall is stopped and 10 is given.
            foreach (var (from, to) in new[] { (new Vector2(0, 5), 10f), (new Vector2(0, 12), 12f), (new Vector2(3, -2), 10f) })
            {
                body.velocity = from;
                rocket.addJump();
                RunFrame();
                Assert.Equal(to, body.velocity.y, 3);
            }
            // After the last case, which started at x 3, the horizontal speed is zero too.
            Assert.Equal(0, body.velocity.x);
        }

        [Fact]
        public void TheStationArrowShowsWhileTheNearestStationToTheBusIsWithinReach()
        {
            Fresh();
            // A moveSpeed of 0 and no seats keep the bus exactly where the loop below places it.
            Transform bus = Wake<Bus>(Make.Obj("bus"), "moveSpeed", 0f, "seats", new SpriteRenderer[0]).transform;
            SpriteRenderer arrow = Make.Sprite("arrow");
            Wake<StationIndicator>(arrow.gameObject, "stations", new[] { Make.Obj("near", null, 0, 20).transform, Make.Obj("far", null, 60, 20).transform },
                "indicator", arrow, "mainCamera", Camera.main);
            var shown = new List<bool>();
            // At x 0 the near station is 20 away, so the arrow shows. At x 30 both stations are
            // about 36.1 away, so it hides. At x 60 the far one is 20 away, so it shows again.
            // Reach therefore lies between 20 and 36.
            foreach (float x in new[] { 0f, 30f, 60f })
            {
                bus.position = new Vector3(x, 0, 0);
                RunFrame();
                shown.Add(arrow.enabled);
            }
            Assert.Equal(new[] { true, false, true }, shown);
        }

        [Fact]
        public void ABookAreaLightsUpWhilePressedAndClicksWithItsMetadata()
        {
            Fresh();
            var generator = ScriptableObject.CreateInstance<VirtualBookMetadataGenerator>();
            // The left side with 4 and 0 gives "4_1", while the right side with 4 and 1 gives the
            // "5_2" seen in the events below.
            Assert.Equal("4_1", generator.Generate(new DrawnArea(BookSide.LEFT), 4, 0));
            var area = Make.Obj("area").AddComponent<ClickablePageArea>();
            // The rect spans x 1 to 3 and y 1 to 2, so (2.9, 1.9) lies inside its corner and (3.2,
            // 1.5) lies outside it.
            area.InitArea(new Rect(1, 1, 2, 1), generator.Generate(new DrawnArea(BookSide.RIGHT), 4, 1));
            RunFrame();
            var said = new List<string>();
            area.OnAreaClick += m => said.Add("click " + m);
            area.OnAreaOver += m => said.Add("over " + m);
            area.OnAreaExit += () => said.Add("exit");
            var look = area.GetComponent<SpriteRenderer>();

            Assert.Equal(0, look.color.a);
            Press(new Vector3(2.9f, 1.9f, 0));
            // While the pointer is held inside, the sprite's alpha rises from 0 to 0.25.
            Assert.Equal(0.25f, look.color.a);
            Press(new Vector3(2.9f, 1.9f, 0), false);
            // The pointer is released inside, then moved outside while up, which brings the alpha
            // back to 0.
            Press(new Vector3(3.2f, 1.5f, 0), false);
            Assert.Equal(0, look.color.a);
            area.CaptureEvents = false;
            Click(area.gameObject);
            // The list gathers every event since the subscriptions, from the presses above and
            // from the click made with CaptureEvents off.
            Assert.Equal(new[] { "over 5_2", "click 5_2", "exit" }, said);
        }

        [Fact]
        public void KeysAreKeptAsBase64FilesAndBadOrMissingOnesGiveTheDefault()
        {
            Fresh();
            string file = Path.Combine(Application.persistentDataPath, "parts_test_key");
            try
            {
                // The key is saved as the file parts_test_key: surrounding spaces are dropped and
                // inner ones become underscores.
                Store.SetKey(" parts test key ", "scor 42 ăș");
                // The file holds the Base64 form of the value's UTF-8 bytes, so letters outside
                // ASCII survive the round trip.
                Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("scor 42 ăș")), File.ReadAllText(file));
                Assert.True(Store.Exists("parts_test_key"));
                // Reading back with the spaced form of the name finds the same file.
                Assert.Equal("scor 42 ăș", Store.GetKey("parts test key", "none"));
                // Once the content is no longer Base64, reading gives the default and logs the
                // decode failure.
                File.WriteAllText(file, "not Base64!");
                Assert.Equal("none", Store.GetKey("parts_test_key", "none"));
                Assert.Contains("Failed to decode Base64 content", log.ToString());
                File.Delete(file);
                Assert.Equal("none", Store.GetKey("parts_test_key", "none"));
                Assert.False(Store.Exists("parts_test_key"));
                // A name with path characters such as "../" throws FormatException from all three
                // calls.
                Assert.Throws<FormatException>(() => Store.SetKey("../up", "x"));
                Assert.Throws<FormatException>(() => Store.GetKey("../up", "x"));
                Assert.Throws<FormatException>(() => Store.Exists("../up"));
            }
            finally
            {
                // File.Delete does not throw when the file is already gone, so this cleanup is
                // harmless after the deletion inside the try.
                File.Delete(file);
            }
        }
    }
}
