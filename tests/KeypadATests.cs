// The keypad and digit games, played through their scenes: the sum is read off the screen and
// its digits are picked units first.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    public class KeypadATests
    {
        /// <summary>
        /// Casts the current child index of the ObjectSequence to int, which serves as the digit
        /// shown.
        /// </summary>
        private static int Digit(string path) => (int)Play.Get<ObjectSequence>(path).CurrentChildIndex;

        /// <summary>The number that a row of digits shows.</summary>
        private static int Row(string row) =>
            Play.Find(row).GetComponentsInChildren<AppleNumber>().Aggregate(0, (v, a) => v * 10 + (int)a.number.CurrentChildIndex);

        private static int Second => Play.Get<ObjectSequenceNumberDisplay>("second").currentNumber;

        /// <summary>Clicks the keys of the number, units first.</summary>
        private static void Type(Play play, int number)
        {
            // Reverses the decimal text, so 1234 clicks key4, key3, key2, key1.
            foreach (char c in number.ToString().Reverse()) play.Do("click key" + c);
        }

        /// <summary>Writes each number in its row of the horse column: slot, key, slot, key.</summary>
        private static void Write(Play play, params int[] rows)
        {
            for (int r = 0; r < rows.Length; r++)
            {
                // Row r uses slots 2r and 2r+1. For example, 47 clicks slot0, key4, slot1, key7.
                // The fourth value, the sum, goes into slots 6 and 7.
                play.Do($"click slot{2 * r}", $"click key{rows[r] / 10}", $"click slot{2 * r + 1}", $"click key{rows[r] % 10}");
            }
        }

        [Fact]
        public void NorthCalcIsWonByThreeSumsTypedAndChecked()
        {
            var play = new Play("cap0game2");
            for (int round = 0; round < 3; round++)
            {
                // Each round's answer is the first digit plus the second number, typed units
                // first.
                Type(play, Digit("first") + Second);
                play.Do("click check", "wait 3.5");
            }
            play.Ends("won");
        }

        [Fact]
        public void NorthCalcErasesBackToTheFirstSlotAndEveryWrongCheckCostsALife()
        {
            // A check with empty slots logs a parse error.
            var play = new Play("cap0game2").Do("click check");
            Assert.True(play.Logged("[Error] Error parsing result"));
            Type(play, 1234);
            // Only three slots exist, so 4, 3 and 2 land and the 1 does not.
            Assert.Equal(new[] { 4, 3, 2 }, new[] { Digit("slot0"), Digit("slot1"), Digit("slot2") });
            // Four eraser clicks on three digits empty every slot, down to slot0.
            play.Do("click eraser", "click eraser", "click eraser", "click eraser");
            Assert.False(Play.Shown("slot0"));
            Type(play, Digit("first") + Second + 1);
            // Each of the two wrong checks costs a life, and slot1 still shows the typed answer
            // afterwards.
            play.Do("click check", "click check");
            Assert.Equal(1, Play.Lives);
            Assert.True(Play.Shown("slot1"));
            play.Do("click check");
            play.Ends("lost");
        }

        [Fact]
        public void OrangeIsWonDifferenceByDifferencePassingItsSkippedSlots()
        {
            var play = new Play("cap1game1");
            for (int round = 0; round < 3; round++)
            {
                int difference = Row("first") - Row("second");
                Type(play, difference);
                // The number of answer slots shown equals the difference's digit count; 57 shows
                // two.
                Assert.Equal(difference.ToString().Length, Enumerable.Range(0, 3).Count(i => Play.Shown("answer" + i)));
                play.Do("wait 2.5");
            }
            play.Ends("won");
        }

        [Fact]
        public void NorthPoleTakesALifeOnceAWrongButtonUntilARightPick()
        {
            var play = new Play("cap1game2");
            int sum = Row("first") + Row("second");
            // The line is stretched to 1.35 for a four-digit sum and otherwise stays 1, compared
            // to three decimal places.
            Assert.Equal(sum > 999 ? 1.35f : 1f, Play.Find("line").transform.localScale.x, 3);
            // wrong holds the digits that are neither the sum's units nor its tens.
            int[] wrong = Enumerable.Range(0, 10).Where(d => d != sum % 10 && d != sum / 10 % 10).ToArray();
            // The same wrong key twice costs one life.
            play.Do($"click key{wrong[0]}", $"click key{wrong[0]}");
            Assert.Equal(2, Play.Lives);
            Assert.Equal(1, Digit("hover0"));
            // A right units digit, then a wrong key, costs the next life.
            play.Do($"click key{sum % 10}", $"click key{wrong[0]}");
            Assert.Equal(1, Play.Lives);
            Assert.True(Play.Shown("answer0"));
            play.Do($"click key{wrong[1]}");
            play.Ends("lost");
        }

        [Fact]
        public void CandyShowsTheFirstTermInCandiesEachRoundAndIsWon()
        {
            var play = new Play("cap1game3");
            for (int round = 0; round < 3; round++)
            {
                // The active candies number the first digit.
                Assert.Equal(Digit("first"), Play.Find("candies").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
                Type(play, Digit("first") + Second);
                play.Do("wait 2.5");
            }
            play.Ends("won");
        }

        [Fact]
        public void CandyTakesALifeOnceAWrongDigit()
        {
            var play = new Play("cap1game3");
            int units = (Digit("first") + Second) % 10;
            int[] wrong = Enumerable.Range(0, 10).Where(d => d != units).ToArray();
            // Repeating wrong[0] costs nothing more, but the new wrong[1] costs a life.
            play.Do($"click key{wrong[0]}", $"click key{wrong[0]}", $"click key{wrong[1]}");
            Assert.Equal(1, Play.Lives);
            play.Do($"click key{wrong[2]}");
            play.Ends("lost");
        }

        /// <summary>
        /// The second and third numbers often share their tens digit; written last first, each
        /// must still match its own units.
        /// </summary>
        [Fact]
        public void HorseIsWonWithTheNumbersInAnyOrderThoughTheyShareATensDigit()
        {
            // Tries seeds in turn until number1 and number2 share their tens digit, as 34 and 38
            // do.
            for (int seed = 1; ; seed++)
            {
                var play = new Play("cap0game3", seed: seed);
                int[] n = { Row("number0"), Row("number1"), Row("number2") };
                if (n[1] / 10 != n[2] / 10) continue;
                // The rows are written in reverse order, with the sum last.
                Write(play, n[2], n[1], n[0], n.Sum());
                play.Do("click check");
                play.Ends("won");
                return;
            }
        }

        [Fact]
        public void HorseChecksOnlyAChangedColumnAndMarksItsWrongRows()
        {
            // A check before anything is written costs no life.
            var play = new Play("cap0game3").Do("click check");
            int[] n = { Row("number0"), Row("number1"), Row("number2") };
            int sum = n.Sum();
            // Keeps the sum's tens and replaces its units with (sum + 1) % 10, so 147 becomes 148.
            Write(play, n[0], n[1], n[2], sum / 10 * 10 + (sum + 1) % 10);
            // Only the first check sees a changed column, so lives fall from 3 to 2.
            play.Do("click check", "click check");
            Assert.Equal(2, Play.Lives);
            // Only the sum row's slots, 6 and 7, get frame index 1.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 1, 1 }, Enumerable.Range(0, 8).Select(i => Digit($"slot{i}/frame")));
            // After slot0 is clicked twice, key0 does not change it.
            play.Do("click slot0", "click slot0", "click key0");
            Assert.Equal(n[0] / 10, Digit("slot0/digit"));
            play.Do("click slot7", $"click key{(sum + 2) % 10}", "click check", "click slot7", $"click key{(sum + 3) % 10}", "click check");
            play.Ends("lost");
        }
    }
}
