// The bus games: the arithmetic bus (cap3game1) and the driving game (cap6game1).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EduUtils.Visual;
using Mate3.Example;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    public class BusTests
    {
        /// <summary>Waits until the bus has stopped and takes an answer.</summary>
        private static void AwaitBus(Play play)
        {
            while (!Play.Shown("blinker")) play.Do("wait 0.1");
        }

        /// <summary>What the bus asks: "a x b" or "a : b".</summary>
        private static int Answer()
        {
            // For ':' the result is an integer division, otherwise a product. Numbers 42 and 6
            // give 7 when ':' is shown and 252 when it is not.
            int a = Play.Get<ObjectSequenceNumberDisplay>("first").currentNumber, b = Play.Get<ObjectSequenceNumberDisplay>("second").currentNumber;
            return Play.Shown(":") ? a / b : a * b;
        }

        private static void Type(Play play, int number)
        {
            // One click per decimal digit, so 56 clicks key5 and then key6.
            foreach (char digit in number.ToString()) play.Do("click key" + digit);
        }

        [Fact]
        public void CalcBusIsWonByAnsweringEveryBus()
        {
            var play = new Play("cap3game1");
            // All five buses get the right answer, and 2.1 s after the last one the won screen
            // must show.
            for (int bus = 0; bus < 5; bus++)
            {
                AwaitBus(play);
                Type(play, Answer());
                play.Do("click check");
            }
            play.Do("wait 2.1");
            Assert.True(Play.Shown("won"));
        }

        [Fact]
        public void TypingStopsAtTheAnswersDigitsAndWaitsForTheNextBus()
        {
            var play = new Play("cap3game1");
            AwaitBus(play);
            int answer = Answer();
            // This types one digit more than the answer, for example 71 for 7. The slot answer1
            // must show only when the answer itself has two digits, so the extra digit is dropped.
            Type(play, answer * 10 + 1);
            Assert.Equal(answer >= 10, Play.Shown("answer1"));
            // A check, one more key and a second check must leave a single Good! line, and the
            // last slot must still hold the answer's last digit.
            play.Do("click check", "click key1", "click check");
            Assert.Single(play.Text.Split('\n'), "Good!");
            Assert.Equal(answer % 10, (int)Play.Get<ObjectSequence>(answer >= 10 ? "answer1" : "answer0").CurrentChildIndex);
            play.Do("wait 3.5");
            Assert.False(Play.Shown("answer0"));
            Assert.Equal(3, Play.Lives);
        }

        [Fact]
        public void WrongAnswersCostALifeEachAndTheLastLoses()
        {
            var play = new Play("cap3game1");
            AwaitBus(play);
            // Pressing key1 and then erase must leave no digit shown.
            play.Do("click key1", "click erase");
            Assert.False(Play.Shown("answer0"));
            // Each wrong answer, one above the right one, costs a life, leaving 2 and then 1. The
            // third wrong answer logs the bad end and shows the lost screen.
            for (int lives = 2; lives > 0; lives--)
            {
                Type(play, Answer() + 1);
                play.Do("click check");
                Assert.Equal(lives, Play.Lives);
                Assert.False(Play.Shown("answer0"));
            }
            Type(play, Answer() + 1);
            play.Do("click check");
            Assert.True(play.Logged("END GAME BAD!"));
            Assert.True(Play.Shown("lost"));
        }

        [Fact]
        public void NoBusAsksAProductOfThreeDigits()
        {
            var play = new Play("cap3game1");
            // The private parameterless GenerateCalc is called 2000 times on the scene's
            // BusCalcGame, and the shown text must never contain "= 100".
            MethodInfo next = typeof(BusCalcGame).GetMethod("GenerateCalc", BindingFlags.NonPublic | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
            for (int i = 0; i < 2000; i++) next.Invoke(Play.Script<BusCalcGame>(), null);
            Assert.DoesNotContain("= 100", play.Text);
        }

        private static Vector3 BusAt => Play.Find("bus").transform.position;

        /// <summary>
        /// The current child index of the stop's waiting sequence, read as the number of children
        /// waiting there.
        /// </summary>
        private static int Waiting(string stop) => (int)Play.Get<ObjectSequence>(stop + "/waiting").CurrentChildIndex;

        private static bool Arrow(string corner) => Play.Find(corner).transform.childCount > 0;

        /// <summary>
        /// The fill's x scale as a percentage, so a scale of 0.75 reads as 75.
        /// </summary>
        private static float Happiness => Play.Find("happiness/fill").transform.localScale.x * 100;

        /// <summary>Lets the bus drive, clicking each arrow that comes up, until the condition holds.</summary>
        private static void Drive(Play play, Func<bool> until)
        {
            // Runs at most 600 steps, clicking any arrow clone that is shown and otherwise waiting
            // 0.1 s. The final assert makes a drive that never meets its condition fail instead of
            // passing.
            for (int step = 0; step < 600 && !until(); step++)
            {
                play.Do(Play.Shown("arrow(Clone)") ? "click arrow(Clone)" : "wait 0.1");
            }
            Assert.True(until());
        }

        private static void Click(Play play, GameObject go)
        {
            // Clicks at the point Session.Where gives for the object. The invariant culture keeps
            // 1.5 written as 1.5 on any machine.
            Vector3 at = Session.Where(go);
            play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", at.x, at.y));
        }

        [Fact]
        public void DrivingALapAroundToTheSchoolWins()
        {
            var play = new Play("cap6game1");
            Drive(play, () => play.Scene == "Outro");
            Assert.True(play.Logged("END GAME!"));
            Assert.True(Play.Shown("won"));
        }

        [Fact]
        public void TheBusTakesTheWaitingChildrenUpToItsFreeSeats()
        {
            var play = new Play("cap6game1", seed: 3);
            int first = Waiting("stop1"), second = Waiting("stop2");
            // Once the bus is past x 2.5, the first stop must be empty and exactly its children
            // seated. Taken seats are counted as red seat sprites.
            Drive(play, () => BusAt.x > 2.5f);
            int Taken() => Play.Find("seats").GetComponentsInChildren<SpriteRenderer>().Count(s => s.color == Color.red);
            Assert.Equal((0, first), (Waiting("stop1"), Taken()));
            Drive(play, () => Arrow("cornerNE"));
            // Seed 3 fills the bus: 8 and 9 children wait for 14 seats.
            int taken = Math.Min(14, first + second);
            // With 8 and 9 children waiting, 14 are seated and 17 - 14 = 3 stay at the second
            // stop.
            Assert.Equal((taken, first + second - taken), (Taken(), Waiting("stop2")));
        }

        [Fact]
        public void TheBusWaitsAtARedLightAndArrowsFollowItsHeading()
        {
            var play = new Play("cap6game1");
            Drive(play, () => Arrow("cornerNE"));
            Assert.True(Play.Find("arrow(Clone)").transform.position.x < 6);
            while (!Play.Shown("yellow")) play.Do("wait 0.1");
            while (!Play.Shown("red")) play.Do("wait 0.02");
            // The arrow is clicked as soon as the light turns red. After 3.4 s the bus must stand
            // still between x 0 and 1 while the light stays red, then move to a smaller x once it
            // turns green.
            play.Do("click arrow(Clone)", "wait 3.4");
            Vector3 stopped = BusAt;
            play.Do("wait 0.3");
            Assert.True(Play.Shown("red") && stopped == BusAt && stopped.x > 0 && stopped.x < 1);
            play.Do("wait 1");
            Assert.True(Play.Shown("green") && BusAt.x < stopped.x);
            Drive(play, () => Arrow("cornerSW"));
            // Heading down, the bus's left is east.
            Assert.True(Play.Find("arrow(Clone)").transform.position.x > -6);
        }

        [Fact]
        public void TheGPSPausesListsTheStopsAndShowsOne()
        {
            var play = new Play("cap6game1").Do("wait 1", "click gpsButton");
            // After the GPS button, the bus must not move over two seconds.
            Vector3 bus = BusAt;
            play.Do("wait 2");
            Assert.Equal(bus, BusAt);
            GameObject[] entries = EngineHost.Objects.Where(go => go.name == "entry(Clone)").ToArray();
            Assert.Equal(new[] { "Stația 1", "Stația 2" }, entries.Select(e => e.transform.Find("name").GetComponent<TMPro.TMP_Text>().text));
            Assert.Equal($"Așteaptă {Waiting("stop2")} copii!", entries[1].transform.Find("waiting").GetComponent<TMPro.TMP_Text>().text);
            // Choosing the second stop must put the camera at (6, 0, -10) and hide the ui and the
            // list. 3.5 s later the camera is back on the bus and the GPS button shows again.
            Click(play, entries[1].transform.Find("go").gameObject);
            play.Do("wait 1");
            Assert.Equal(new Vector3(6, 0, -10), Camera.main.transform.position);
            Assert.False(Play.Shown("ui") || Play.Shown("gpsList"));
            play.Do("wait 3.5");
            Assert.Equal((BusAt.x, BusAt.y), (Camera.main.transform.position.x, Camera.main.transform.position.y));
            Assert.True(Play.Shown("gpsButton") && BusAt != bus);
            // Opening and then closing the list must leave timeScale at 1.
            play.Do("click gpsButton", "click gpsClose");
            Assert.False(Play.Shown("gpsList"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ExpiredStopsCostTheirChildrenInHappinessUntilItRunsOut()
        {
            var play = new Play("cap6game1");
            Drive(play, () => Play.Shown("arrow(Clone)"));
            int[] waiting = { Waiting("stop1"), Waiting("stop2") };
            float happiness = Happiness;
            // At each 0.1 s step, a stop whose count fell to 0 takes its previous count off the
            // expected happiness: 80 with 6 waiting becomes 74. The bar must match this to two
            // decimals, floored at 0, and sad must show exactly when it is below 50.
            for (int step = 0; step < 4000; step++)
            {
                play.Do("wait 0.1");
                if (play.Scene != "cap6game1") break;
                int[] now = { Waiting("stop1"), Waiting("stop2") };
                happiness -= (now[0] == 0 ? waiting[0] : 0) + (now[1] == 0 ? waiting[1] : 0);
                Assert.Equal(Math.Max(0, happiness), Happiness, 2);
                Assert.Equal(happiness < 50, Play.Shown("sad"));
                waiting = now;
            }
            Assert.True(happiness <= waiting.Max());
            Assert.True(Play.Shown("lost"));
        }
    }
}
