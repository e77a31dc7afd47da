// The counting and choosing games, played through their scenes.
using System;
using System.Data;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    public class CountingTests
    {
        private static int Lives() => Play.Find("lives").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

        private static int Num(string path) => Play.Get<ObjectSequenceNumberDisplay>(path).currentNumber;

        private static string Shows(string path) => Play.Get<ObjectSequence>(path).CurrentChild.name;

        private static void Ends(Play play, string result)
        {
            Assert.Equal("Outro", play.Scene);
            Assert.Equal(result, Shows("result"));
        }

        private static void Until(Play play, Func<bool> ready)
        {
            for (int i = 0; i < 100 && !ready(); i++) play.Do("wait 0.1");
        }

        // cap2game2: the balls in the blinking frame.
        private static int Balls() => Play.Find("balls" + Shows("current")[^1]).transform.Cast<Transform>().Count(b => b.gameObject.activeSelf);

        private static Play CountBallsReady(Play play)
        {
            Until(play, () => Play.Shown("current"));
            return play.Do("wait 0.5");
        }

        [Fact]
        public void CountBallsIsWonByCountingEveryFrameOfEachQuestion()
        {
            var play = new Play("cap2game2");
            for (int q = 0; q < 3; q++)
            {
                CountBallsReady(play);
                for (int f = 0; f < 3; f++) play.Do("click button" + Balls());
                play.Do("wait 2.5");
            }
            Ends(play, "won");
        }

        [Fact]
        public void AWrongCountCostsOneLifeAFrameAndTheLastLoses()
        {
            // A set shows fewer balls than its five, so five is always wrong.
            var play = CountBallsReady(new Play("cap2game2")).Do("click button5", "click button5");
            Assert.Equal(2, Lives());
            play.Do("click button" + Balls(), "click button5");
            Assert.Equal(1, Lives());
            play.Do("click button" + (Balls() % 4 + 1));
            Ends(play, "lost");
        }
    }
}
