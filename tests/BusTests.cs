// The bus games: the arithmetic bus (cap3game1) and the driving game (cap6game1).
using System.Linq;
using System.Reflection;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    public class BusTests
    {
        private static int Lives => Play.Find("lives").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

        /// <summary>Waits until the bus has stopped and takes an answer.</summary>
        private static void AwaitBus(Play play)
        {
            while (!Play.Shown("blinker")) play.Do("wait 0.1");
        }

        /// <summary>What the bus asks: "a x b" or "a : b".</summary>
        private static int Answer()
        {
            int a = Play.Get<ObjectSequenceNumberDisplay>("first").currentNumber, b = Play.Get<ObjectSequenceNumberDisplay>("second").currentNumber;
            return Play.Shown(":") ? a / b : a * b;
        }

        private static void Type(Play play, int number)
        {
            foreach (char digit in number.ToString()) play.Do("click key" + digit);
        }

        [Fact]
        public void CalcBusIsWonByAnsweringEveryBus()
        {
            var play = new Play("cap3game1");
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
            Type(play, answer * 10 + 1);
            Assert.Equal(answer >= 10, Play.Shown("answer1"));
            play.Do("click check", "click key1", "click check");
            Assert.Single(play.Text.Split('\n'), "Good!");
            Assert.Equal(answer % 10, (int)Play.Get<ObjectSequence>(answer >= 10 ? "answer1" : "answer0").CurrentChildIndex);
            play.Do("wait 3.5");
            Assert.False(Play.Shown("answer0"));
            Assert.Equal(3, Lives);
        }

        [Fact]
        public void WrongAnswersCostALifeEachAndTheLastLoses()
        {
            var play = new Play("cap3game1");
            AwaitBus(play);
            play.Do("click key1", "click erase");
            Assert.False(Play.Shown("answer0"));
            for (int lives = 2; lives > 0; lives--)
            {
                Type(play, Answer() + 1);
                play.Do("click check");
                Assert.Equal(lives, Lives);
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
            MethodInfo next = typeof(BusCalcGame).GetMethod("GenerateCalc", BindingFlags.NonPublic | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
            for (int i = 0; i < 2000; i++) next.Invoke(Play.Script<BusCalcGame>(), null);
            Assert.DoesNotContain("= 100", play.Text);
        }
    }
}
