// The keypad games that take a calculation digit by digit, played through their scenes: candy
// products, "n:4=q", stars in an equation, a distance in parts, sums and differences in columns.
using System;
using System.Linq;
using EduUtils.Visual;
using MathUtil;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    public class KeypadBTests
    {
        /// <summary>The star numbers that are copies of each other: (a ± b) : c = a : c ± b : c.</summary>
        private static readonly int[] Copies = { 0, 1, 2, 0, 2, 1, 2 };

        private static Play Type(Play play, string keys) => play.Do(keys.Select(c => "click key" + c).ToArray());

        private static string Reversed(int n) => new string(n.ToString().Reverse().ToArray());

        private static int Digit(string name) => (int)Play.Get<ObjectSequence>(name).CurrentChildIndex;

        private static int Number(string name) => Play.Get<ObjectSequenceNumberDisplay>(name).currentNumber;

        /// <summary>Plays three rounds, checking that each right round leads to the next.</summary>
        private static void Wins(string scene, Action<Play, int> round)
        {
            var play = new Play(scene);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(scene, play.Scene);
                round(play, i);
                play.Do("wait 3.5");
            }
            play.Ends("won");
        }

        [Theory]
        [InlineData("cap3game2", "check")]
        [InlineData("cap7game5", "check")]
        [InlineData("cap4game3", "check1")]
        [InlineData("cap0game5", "check")]
        public void EachWrongCheckCostsALifeAndTheLastLoses(string scene, string check)
        {
            var play = new Play(scene).Do("click " + check, "click " + check);
            Assert.Equal(1, Play.Lives);
            play.Do("click " + check).Ends("lost");
        }

        [Fact]
        public void CandyProductsTypedUnitsFirstWin() =>
            Wins("cap3game2", (play, _) => Type(play, Reversed(Digit("first") * Number("second"))).Do("click check"));

        [Fact]
        public void CandyHiddenTensSlotCountsAsZero()
        {
            var play = new Play("cap3game2");
            // From the second round on, the product is the first term: one digit.
            Play.Script<SimpleCalcGenerator>().secondTermRange = new SimpleCalcGenerator.NumberRange(1, 1);
            Type(play, Reversed(Digit("first") * Number("second"))).Do("click check", "wait 3.5");
            Type(play, Digit("first") + "9").Do("click check");
            Assert.Equal(2, Play.Lives);
            play.Do("click eraser", "click check");
            Assert.Equal(2, Play.Lives);
            Assert.True(Play.Shown("stars"));
        }

        [Fact]
        public void DivisionTypedInFullWins() =>
            Wins("cap7game5", (play, _) => Type(play, $"{Number("number")}:4={Number("number") / 4}").Do("click check"));

        [Fact]
        public void DivisionWrongAnswerStaysToBeErasedAndRetyped()
        {
            var play = new Play("cap7game5");
            int n = Number("number"), q = n / 4;
            Type(play, $"{n}:4={q / 10}{(q + 1) % 10}").Do("click check");
            Assert.Equal(2, Play.Lives);
            Assert.Equal(n, Number("number"));
            Type(play.Do("click eraser"), (q % 10).ToString()).Do("click check");
            Assert.True(Play.Shown("stars"));
            Assert.Equal(2, Play.Lives);
        }

        [Fact]
        public void StarsTypedFromTheirCopiesWin() => Wins("cap3game3", (play, _) =>
        {
            foreach (int star in Enumerable.Range(0, 7).Where(Asked).ToList())
            {
                int copy = Enumerable.Range(0, 7).First(j => Copies[j] == Copies[star] && !Asked(j));
                Type(play.Do("click star" + star), Number($"star{copy}/number").ToString());
            }
        });

        private static bool Asked(int star) => Play.Get<SpriteRenderer>("star" + star).enabled;

        [Fact]
        public void StarsWrongNumberCostsALifeAndTheLastLoses()
        {
            var play = new Play("cap3game3");
            // A number shown plain is not a star to select.
            Type(play.Do("click star" + Enumerable.Range(0, 7).First(i => !Asked(i))), "00");
            Assert.Equal(3, Play.Lives);
            string star = "click star" + Enumerable.Range(0, 7).First(Asked);
            // A one-digit star is judged at the first 0 and let go, a two-digit one at the second.
            Type(play.Do(star), "00");
            Assert.Equal(2, Play.Lives);
            // The eraser lets the star go too.
            Type(play.Do(star, "click eraser"), "00");
            Assert.Equal(2, Play.Lives);
            Type(play.Do(star), "00");
            Type(play.Do(star), "00");
            play.Ends("lost");
        }

        /// <summary>Both lines of a round, the second in either factor order; gives the second line.</summary>
        private static string Parts(Play play, int round, bool wrongLastDigit = false)
        {
            int y = Digit("denominator"), part = Number("distance") / (y - 1);
            Type(play, $"{Number("distance")}:{y - 1}={part}").Do("click check1");
            string second = (round % 2 == 0 ? $"{part}*{y}" : $"{y}*{part}") + $"={part * y}";
            Type(play, wrongLastDigit ? second[..^1] + (second[^1] - '0' + 1) % 10 : second).Do("click check2");
            return second;
        }

        [Fact]
        public void PartsTypedLineByLineWinAfterEveryRound() => Wins("cap4game3", (play, round) => Parts(play, round));

        [Fact]
        public void PartsEmptyOrWrongLinesOfARepeatedTaskCostALifeAndAWrongOneIsErased()
        {
            // Seed 28 asks the same task in the first two rounds, so no line is left from the first.
            var play = new Play("cap4game3", seed: 28);
            Parts(play, 0);
            string second = Parts(play.Do("wait 3.5", "click check1"), 1, wrongLastDigit: true);
            Assert.Equal(1, Play.Lives);
            Type(play.Do("click erase2"), second[^1..]).Do("click check2");
            Assert.True(Play.Shown("stars"));
            Assert.Equal(1, Play.Lives);
        }

        [Fact]
        public void ColumnSumThenDifferenceWin() => Wins("cap0game5", (play, _) =>
        {
            int a = Number("first"), b = Number("second"), big = Math.Max(a, b), small = Math.Min(a, b);
            Type(play, $"{a}+{b}{Reversed(a + b)}").Do("click check");
            Type(play, $"{big}-{small}{Reversed(big - small)}").Do("click check");
        });

        [Fact]
        public void ColumnSumTakesEitherOrderAndAnErasedDigitButDifferenceNeedsMinusAndTheLargerFirst()
        {
            // Seed 5 gives numbers less than 10 apart, a difference that the smaller first can reach.
            var play = new Play("cap0game5", seed: 5);
            int a = Number("first"), b = Number("second");
            // The last cell, the hundreds of the sum, typed, then erased: hidden, its digit counts
            // for nothing; typed again.
            Type(play, $"{b}+{a}{Reversed(a + b)}").Do("click eraser", "click check");
            Assert.Equal(2, Play.Lives);
            Type(play, Reversed(a + b)[2..]).Do("click check");
            Assert.True(Play.Find("difference/check").activeInHierarchy);
            Type(play, $"{Math.Max(a, b)}+{Math.Min(a, b)}{Reversed(Math.Abs(a - b))}").Do("click check");
            Assert.Equal(1, Play.Lives);
            Type(play.Do(Enumerable.Repeat("click eraser", 8).ToArray()), $"{Math.Min(a, b)}-{Math.Max(a, b)}{Math.Abs(a - b)}").Do("click check").Ends("lost");
        }
    }
}
