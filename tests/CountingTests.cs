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
        /// <summary>
        /// Returns the currentNumber of the ObjectSequenceNumberDisplay at the path. It reads box
        /// amounts, apple numbers, rounding answers and the rounding label.
        /// </summary>
        private static int Num(string path) => Play.Get<ObjectSequenceNumberDisplay>(path).currentNumber;

        /// <summary>
        /// Returns the name of the ObjectSequence's active child. Balls uses its last character as
        /// a frame index, Answer checks how it ends, and the egg tests compare it with "good" and
        /// "bad".
        /// </summary>
        private static string Shows(string path) => Play.Get<ObjectSequence>(path).CurrentChild.name;

        /// <summary>
        /// Checks ready, then waits 0.1 seconds, at most 100 times. If ready never holds it returns
        /// quietly, so the test's next assertion or click fails instead of this loop.
        /// </summary>
        private static void Until(Play play, Func<bool> ready)
        {
            for (int i = 0; i < 100 && !ready(); i++) play.Do("wait 0.1");
        }

        // cap2game2: the balls in the blinking frame.
        private static int Balls() => Play.Find("balls" + Shows("current")[^1]).transform.Cast<Transform>().Count(b => b.gameObject.activeSelf);

        /// <summary>
        /// Waits for "current" to show, then half a second more. It returns the same play so that
        /// calls can be chained.
        /// </summary>
        private static Play CountBallsReady(Play play)
        {
            Until(play, () => Play.Shown("current"));
            return play.Do("wait 0.5");
        }

        [Fact]
        public void CountBallsIsWonByCountingEveryFrameOfEachQuestion()
        {
            var play = new Play("cap2game2");
            // Three questions, each with three frames. Balls is evaluated before every click, so
            // each answer counts the frame that is blinking at that moment.
            for (int q = 0; q < 3; q++)
            {
                CountBallsReady(play);
                for (int f = 0; f < 3; f++) play.Do("click button" + Balls());
                // The pause after a question's third frame gives the scene time to set up the next
                // question before CountBallsReady polls again.
                play.Do("wait 2.5");
            }
            play.Ends("won");
        }

        [Fact]
        public void AWrongCountCostsOneLifeAFrameAndTheLastLoses()
        {
            // A set shows fewer balls than its five, so five is always wrong.
            var play = CountBallsReady(new Play("cap2game2")).Do("click button5", "click button5");
            // Two wrong clicks on the same frame leave two lives, so a frame charges for its first
            // wrong answer only.
            Assert.Equal(2, Play.Lives);
            play.Do("click button" + Balls(), "click button5");
            Assert.Equal(1, Play.Lives);
            // Balls() % 4 + 1 stays in 1..4 and never equals a count of 1..4: 3 gives 4 and 4
            // gives 1. The third life is lost on this new frame.
            play.Do("click button" + (Balls() % 4 + 1));
            play.Ends("lost");
        }

        // cap2game4: the boxes from the largest amount to the smallest, and the slices in that order.
        private static readonly int[] Shares = { 45, 25, 14, 12, 4 };

        /// <summary>
        /// Sorts box0..box4 by their shown amount, largest first, so index i pairs with Shares[i]
        /// and the largest amount gets slice45. OrderByDescending is stable, so equal amounts keep
        /// their box order.
        /// </summary>
        private static string[] Boxes() => Enumerable.Range(0, 5).Select(i => "box" + i).OrderByDescending(b => Num(b + "/number")).ToArray();

        [Fact]
        public void DataOrganizationIsWonByGivingEachAmountItsShare()
        {
            var play = new Play("cap2game4");
            for (int r = 0; r < 3; r++)
            {
                // The boxes are read again each round, because every round shows new amounts.
                string[] boxes = Boxes();
                for (int i = 0; i < 5; i++) play.Do($"click {boxes[i]}", $"click slice{Shares[i]}", "wait 0.6");
                play.Do("wait 3.5");
            }
            play.Ends("won");
        }

        [Fact]
        public void ASliceNeedsAChosenBoxAWrongOneCostsALifeAndKeepsTheChoice()
        {
            var play = new Play("cap2game4");
            string[] boxes = Boxes();
            // A slice clicked before any box is chosen, and the box clicked twice before slice45,
            // cost no life. Afterwards box0's fruit is showing.
            play.Do("click slice45", $"click {boxes[0]}", $"click {boxes[0]}", "click slice45");
            Assert.Equal(3, Play.Lives);
            Assert.True(Play.Visible(boxes[0] + "/fruit"));
            // A wrong slice for the chosen box costs one life.
            play.Do($"click {boxes[0]}", "click slice4");
            Assert.Equal(2, Play.Lives);
            play.Do("click slice45", $"click {boxes[0]}");
            Assert.False(Play.Visible(boxes[0] + "/fruit"));
            Assert.False(Play.Visible(boxes[0] + "/select"));
            // Two wrong slices on box1 take the last two lives.
            play.Do($"click {boxes[1]}", "click slice4", "click slice4");
            play.Ends("lost");
        }

        // cap2game3: the eggs laid, and how many the label asks for.
        private static int[] Eggs() => Enumerable.Range(0, 20).Where(i => Play.Shown("egg" + i)).ToArray();

        /// <summary>
        /// The number on the label's currently saved EggLabel is the divisor of the shown eggs.
        /// </summary>
        private static int Divisor() => Play.Get<ObjectSequence>("label").GetCurrentSavedComponent<EggLabel>().number;

        /// <summary>
        /// Integer division. For example, 12 shown eggs and a label of 3 give a share of 4.
        /// </summary>
        private static int Share() => Eggs().Length / Divisor();

        /// <summary>
        /// Clicks the first count shown eggs in index order and then check, all in one Do call.
        /// </summary>
        private static Play Choose(Play play, int count) =>
            play.Do(Eggs().Take(count).Select(i => "click egg" + i).Append("click check").ToArray());

        [Fact]
        public void EggsAreWonByChoosingTheLabelsShareEachTime()
        {
            var play = new Play("cap2game3");
            for (int q = 0; q < 4; q++)
            {
                int[] eggs = Eggs();
                // Each question's egg count must divide exactly by the label and be split evenly
                // between indexes 0–9 and 10–19.
                Assert.Equal(0, eggs.Length % Divisor());
                Assert.Equal(eggs.Length, eggs.Count(i => i < 10) * 2);
                Choose(play, Share()).Do("wait 3");
            }
            play.Ends("won");
        }

        [Fact]
        public void AWrongShareMarksThePicksCostsALifeAndMovesOn()
        {
            // A check with nothing picked, and egg0 picked and unpicked, cost no life and leave
            // hover0 hidden.
            var play = new Play("cap2game3").Do("click check", "click egg0", "click egg0");
            Assert.Equal(3, Play.Lives);
            Assert.False(Play.Shown("hover0"));
            int[] eggs = Eggs();
            int share = Share();
            // Picks one egg too many. With a share of 4, eggs[3] should show good and eggs[4] bad.
            Choose(play, share + 1);
            Assert.Equal(2, Play.Lives);
            Assert.Equal("good", Shows("egg" + eggs[share - 1]));
            Assert.Equal("bad", Shows("egg" + eggs[share]));
            play.Do("wait 3");
            // After the wait a new question has laid new eggs, so the indexes are read again.
            eggs = Eggs();
            Choose(play, 1);
            Assert.Equal("bad", Shows("egg" + eggs[0]));
            play.Do("wait 3");
            Choose(play, 1);
            play.Ends("lost");
        }

        // cap2game1: the chairs shown, and the number a chair hides, read from a term of the same
        // letter that shows.
        private static ChairSign[] Chairs(ChairQuestionType q) =>
            q.signWithChairs.Select(s => s.chair).Where(c => c.gameObject.activeSelf).ToArray();

        /// <summary>
        /// Finds whichever of terms1, terms2 or termsMultipli contains the chair. It returns the
        /// CurrentChildIndex of the first term in that list whose sign is active, which becomes the
        /// key number to click.
        /// </summary>
        private static uint Hidden(ChairQuestionType q, ChairSign chair) =>
            new[] { q.terms1, q.terms2, q.termsMultipli }.First(t => t.Contains(chair)).First(t => t.sign.gameObject.activeInHierarchy).sign.CurrentChildIndex;

        [Fact]
        public void ChairsAreWonByPairingEachChairWithTheKeyOfItsNumber()
        {
            var play = new Play("cap2game1");
            for (int r = 0; r < 3; r++)
            {
                // The question script is fetched each round because every round shows new chairs.
                var q = Play.Script<ChairQuestionType>();
                // Either signs[0].number is 1 or the first term of terms1 is not smaller than the
                // first term of terms2.
                Assert.True(q.signs[0].number == 1 || q.terms1[0].number >= q.terms2[0].number);
                foreach (ChairSign chair in Chairs(q)) play.Do($"click {chair.name}", $"click key{Hidden(q, chair)}");
                play.Do("wait 3");
            }
            play.Ends("won");
        }

        [Fact]
        public void AChairPairIsCheckedInEitherOrderASolvedChairIsDoneAndWrongPairsLose()
        {
            var play = new Play("cap2game1");
            var q = Play.Script<ChairQuestionType>();
            ChairSign[] chairs = Chairs(q);
            string one = chairs[0].name, two = chairs[1].name;
            // x % 9 + 1 gives a key in 1..9 that differs from x: 9 gives 1 and 4 gives 5.
            uint right = Hidden(q, chairs[0]), wrong = right % 9 + 1, wrongTwo = Hidden(q, chairs[1]) % 9 + 1;
            // Clicking the chair twice before a wrong key costs nothing yet. The next chair click
            // completes a key-then-chair pair and costs a life.
            play.Do($"click {one}", $"click {one}", $"click key{wrong}");
            Assert.Equal(3, Play.Lives);
            play.Do($"click {one}");
            Assert.Equal(2, Play.Lives);
            // After the right key and chair solve it, further clicks on that chair with a wrong
            // key cost nothing, and its number stays visible.
            play.Do($"click key{right}", $"click {one}", $"click key{wrong}", $"click {one}");
            Assert.True(Play.Visible(one + "/number"));
            Assert.Equal(2, Play.Lives);
            // The leftover wrong key click is followed by a wrong pair on the second chair, which
            // costs one life. The repeat at the next step loses the game.
            play.Do($"click key{wrong}", $"click {two}", $"click key{wrongTwo}");
            Assert.Equal(1, Play.Lives);
            play.Do($"click {two}", $"click key{wrongTwo}");
            play.Ends("lost");
        }

        // cap0game4: an equation's result, and the apple that shows a number.
        private static int Result(string equation) =>
            Convert.ToInt32(new DataTable().Compute(Play.Get<TMPro.TMP_Text>(equation).text.Replace('x', '*').Replace(':', '/'), null));

        private static string Apple(Func<int, bool> fits) =>
            Enumerable.Range(1, 5).Select(i => "apple" + i).First(a => Play.Shown(a) && fits(Num(a + "/number")));

        [Fact]
        public void EquationOrderIsWonByPuttingEachResultInItsBox()
        {
            var play = new Play("cap0game4");
            for (int r = 0; r < 3; r++)
            {
                // The five apples must show five distinct numbers from 1 to 99.
                int[] numbers = Enumerable.Range(1, 5).Select(i => Num($"apple{i}/number")).ToArray();
                Assert.Equal(5, numbers.Where(n => n >= 1 && n <= 99).Distinct().Count());
                // Result turns "x" into "*" and ":" into "/" and evaluates the text with
                // DataTable.Compute, so "6 x 3" gives 18. Apple then finds the shown apple with
                // that number, which goes to box e.
                for (int e = 1; e <= 2; e++) play.Do($"click {Apple(n => n == Result("equation" + e))}", $"click box{e}", "wait 1.5");
                play.Do("wait 1");
            }
            play.Ends("won");
        }

        [Fact]
        public void AWrongAppleCostsALifeAndClicksWaitForTheCheck()
        {
            var play = new Play("cap0game4");
            int one = Result("equation1"), two = Result("equation2");
            // Apple throws if no shown apple matches. Here wrong is any shown apple that equals
            // neither equation's result.
            string right = Apple(n => n == one), wrong = Apple(n => n != one && n != two);
            play.Do($"click {wrong}", "click box1", "wait 0.5");
            Assert.Equal(2, Play.Lives);
            Assert.False(Play.Visible(wrong + "/select"));
            // The wrong click and the second box1 click come while the right pair is still being
            // checked. The test expects them to be ignored: box1 holds its apple and no selection
            // remains.
            play.Do($"click {right}", "click box1", $"click {wrong}", "wait 1.5", "click box1");
            Assert.True(Play.Visible("box1/apple"));
            Assert.False(Play.Shown(right));
            Assert.False(Play.Visible(wrong + "/select"));
            Assert.False(Play.Visible("box1/select"));
            // Two more wrong pairs on box2 take the remaining two lives.
            play.Do($"click {wrong}", "click box2", "wait 0.5", $"click {wrong}", "click box2", "wait 0.5");
            play.Ends("lost");
        }

        // cap1game4: a sentence's name ends in A when it is true.
        private static string Answer(bool right) => Shows("sentence").EndsWith("A") == right ? "true" : "false";

        [Fact]
        public void GreenWeekIsWonByJudgingEachSentence()
        {
            var play = new Play("cap1game4");
            for (int q = 0; q < 5; q++)
            {
                play.Do("click " + Answer(true));
                // After each right button the trimmed text ends with "Good!".
                Assert.EndsWith("Good!", play.Text.Trim());
                play.Do("wait 3.5");
            }
            play.Ends("won");
        }

        [Fact]
        public void AWrongButtonGreysCostsOneLifeAndTheThirdLoses()
        {
            var play = new Play("cap1game4");
            string wrong = Answer(false);
            // The same wrong button twice costs only one life. It also gains an EDUGrayscale
            // component.
            play.Do($"click {wrong}", $"click {wrong}");
            Assert.Equal(2, Play.Lives);
            Assert.True(Play.Get<EDUGrayscale>(wrong) != null);
            play.Do($"click {Answer(true)}", "wait 3.5");
            // Once the right answer is given and the next sentence shows, the grey is removed.
            Assert.True(Play.Get<EDUGrayscale>(wrong) == null);
            // A wrong answer, a right one with its wait, then a wrong one: the third life is lost.
            play.Do($"click {Answer(false)}").Do($"click {Answer(true)}", "wait 3.5").Do($"click {Answer(false)}");
            play.Ends("lost");
        }

        // cap0game1: the answers that round to the blinking piece's number.
        private static string[] Rounding(int unit) => Enumerable.Range(1, 3).Select(i => "answer" + i)
            .Where(a => (Num(a + "/number") + unit / 2) / unit * unit == Num("label/number")).ToArray();

        [Fact]
        public void RoundingPuzzleIsWonByRoundingEachPieceToHundredsThenTens()
        {
            var play = new Play("cap0game1");
            foreach ((int unit, int pieces) in new[] { (100, 4), (10, 9) })
            {
                // Rounding computes (n + unit/2) / unit * unit in integers, so 349 rounds to 300
                // and 350 to 400 for hundreds. Assert.Single requires exactly one answer that
                // rounds to the label. There are 4 pieces for hundreds, then 9 for tens.
                for (int p = 0; p < pieces; p++) play.Do("click " + Assert.Single(Rounding(unit)));
                play.Do("wait 3.5");
            }
            play.Ends("won");
        }

        [Fact]
        public void AWrongRoundingCostsALifeAndKeepsThePiece()
        {
            var play = new Play("cap0game1");
            int number = Num("label/number");
            // Takes the first answer that does not round to the label's hundreds.
            string wrong = Enumerable.Range(1, 3).Select(i => "answer" + i).Except(Rounding(100)).First();
            play.Do("click " + wrong);
            Assert.Equal(2, Play.Lives);
            // After a wrong answer, piece0 still carries the same number.
            Assert.Equal(number, Num("hundreds/piece0/tl/label/number"));
            play.Do("click " + wrong, "click " + wrong);
            play.Ends("lost");
        }
    }
}
