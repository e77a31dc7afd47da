// The shape and fraction games, played through their scenes: each won, then the rules and the
// error paths that they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    /// <summary>
    /// Every test starts its own Play of a scene, and the static helpers below read whichever scene
    /// Play has loaded last.
    /// </summary>
    public class ShapesTests
    {
        /// <summary>The child that a sequence shows, as `show` prints it.</summary>
        private static string Shows(string path) => Play.Get<ObjectSequence>(path).CurrentChild.name;

        /// <summary>A number of one "digit" or two "digits".</summary>
        private static int Number(string path) => Shows(path) == "digit"
            ? int.Parse(Shows(path + "/digit"))
            : int.Parse(Shows(path + "/digits/tens") + Shows(path + "/digits/units"));

        /// <summary>
        /// Names answer1 through answerN.
        /// </summary>
        private static string[] Answers(int count) => Enumerable.Range(1, count).Select(i => "answer" + i).ToArray();

        // cap4game1: shade the right shape so that the sign holds.

        /// <summary>Shades the fewest pieces that make the sign hold (or fail), then checks.</summary>
        private static void Compare(Play play, bool right)
        {
            // The shown fraction's form is the name of the child that "shown" displays, and the
            // numerator and denominator are read inside that form.
            string form = Shows("shown");
            int shown = Number($"shown/{form}/numerator"), pieces = Number($"shown/{form}/denominator");
            string sign = Shows("sign");
            // Takes the smallest n from 1 to the piece count whose comparison with the shown
            // numerator comes out as right asks. For shown 3 with ">", a right answer needs n = 1
            // and a wrong one n = 3. First throws if no n qualifies.
            int shade = Enumerable.Range(1, pieces)
                .First(n => (sign == ">" ? shown > n : sign == "<" ? shown < n : shown == n) == right);
            for (int i = 1; i <= shade; i++) play.Do("click part" + i);
            // The 2.5 s wait lets the next round load before the following call reads the scene.
            play.Do("click check", "wait 2.5");
        }

        [Fact]
        public void CompareFractionsIsWonByShadingSoThatTheSignHolds()
        {
            var play = new Play("cap4game1");
            for (int round = 0; round < 5; round++) Compare(play, true);
            play.Ends("won");
            // Five right rounds win without a single "Bad" in the log.
            Assert.DoesNotContain("Bad", play.Text);
        }

        [Fact]
        public void CompareFractionsChecksOnlyAShadedShapeAndEachWrongAnswerCostsALifeAndMovesOn()
        {
            var play = new Play("cap4game1");
            string numerator = $"toShade/{Shows("toShade")}/numerator";
            // A check with nothing shaded costs no life. The click on part1 then makes the
            // numerator show 1.
            play.Do("click check", "click part1");
            Assert.Equal(3, Play.Lives);
            Assert.Equal(1, Number(numerator));
            // A second click on part1 unshades it, which hides the numerator.
            play.Do("click part1");
            Assert.False(Play.Visible(numerator));
            // Each wrong check costs one life and moves to a new question, so three wrong answers
            // lose.
            Compare(play, false);
            Assert.Equal(2, Play.Lives);
            Compare(play, false);
            Compare(play, false);
            play.Ends("lost");
        }

        // cap4game2: type the shaded fraction.

        private static (int shaded, int pieces) Shaded()
        {
            // The shape in play is the object named after the child that "shape" displays. Its
            // pieces are the ObjectSequence objects below it, and a piece is shaded when its
            // current child is "shaded".
            ObjectSequence[] pieces = Play.Find(Shows("shape")).GetComponentsInChildren<ObjectSequence>();
            return (pieces.Count(p => p.CurrentChild.name == "shaded"), pieces.Length);
        }

        private static void Fraction(Play play, int numerator, int denominator) =>
            play.Do($"click key{numerator}", $"click key{denominator}", "click check");

        [Fact]
        public void NameTheFractionIsWonByTypingTheShadedPiecesOverAllPieces()
        {
            var play = new Play("cap4game2");
            for (int round = 0; round < 5; round++)
            {
                var (shaded, pieces) = Shaded();
                Fraction(play, shaded, pieces);
                play.Do("wait 3");
            }
            play.Ends("won");
        }

        [Fact]
        public void NameTheFractionKeepsAWronglyAnsweredQuestionTheEraserTakesDigitsBackAndAThirdKeyChangesNothing()
        {
            var play = new Play("cap4game2");
            var (shaded, pieces) = Shaded();
            // A numerator one too large costs one life, from 3 to 2.
            Fraction(play, shaded + 1, pieces);
            Assert.Equal(2, Play.Lives);
            // Two eraser clicks empty both slots, denominator first and then numerator.
            play.Do("click eraser", "click eraser");
            Assert.False(Play.Visible("numerator") || Play.Visible("denominator"));
            // With both slots filled, the extra key1 changes nothing, so the right fraction still
            // checks as good.
            play.Do($"click key{shaded}", $"click key{pieces}", "click key1", "click check");
            Assert.DoesNotContain("Exception", play.Text);
            Assert.True(play.Logged("Good"));
            play.Do("wait 3");
            // Checking 0/0 twice on the same question costs the last two lives.
            Fraction(play, 0, 0);
            play.Do("click check");
            play.Ends("lost");
        }

        [Fact]
        public void NameTheFractionClearsTheSlotsForANewQuestion()
        {
            // Question 5 asks x/4 again after 3/4.
            var play = new Play("cap4game2");
            for (int round = 0; round < 4; round++)
            {
                Fraction(play, Shaded().shaded, Shaded().pieces);
                play.Do("wait 3");
            }
            // Only the numerator is typed. Losing a life shows the denominator slot was emptied
            // for the new question rather than keeping the 4 from before.
            play.Do($"click key{Shaded().shaded}", "click check");
            Assert.Equal(2, Play.Lives);
        }

        // cap5game1: pick the box with the shape's number of sides.

        private static readonly string[] Kinds = { "triangles", "quadrilaterals", "pentagons", "hexagons" };

        /// <summary>
        /// Triangles give 3 and hexagons 6. A name not in Kinds gives 2, which matches no box.
        /// </summary>
        private static int Sides() => Array.IndexOf(Kinds, Shows("shape")) + 3;

        [Fact]
        public void CountTheSidesIsWonByPickingTheBoxOfTheShapesSides()
        {
            var play = new Play("cap5game1");
            // The 1 s wait comes before the click, since the test below shows a click made right
            // at round start costs nothing.
            for (int round = 0; round < 5; round++) play.Do("wait 1", $"click box{Sides()}", "wait 3");
            play.Ends("won");
            Assert.DoesNotContain("Bad", play.Text);
        }

        [Fact]
        public void CountTheSidesLocksAWrongBoxForTheRoundOnly()
        {
            var play = new Play("cap5game1");
            // Any box from 3 to 6 other than the shape's side count is wrong, and 3 or 4 are
            // enough to guarantee one.
            string wrong = "box" + (Sides() == 3 ? 4 : 3);
            play.Do("click " + wrong);
            Assert.Equal(3, Play.Lives);
            // After the wait, two clicks on the same wrong box cost only one life, because the box
            // stays locked for the rest of that round.
            play.Do("wait 1", "click " + wrong, "click " + wrong);
            Assert.Equal(2, Play.Lives);
            play.Do($"click box{Sides()}", "wait 4");
            // After the next round starts, the locked box is back at scale 1.
            Assert.Equal(Vector3.one, Play.Find(wrong).transform.localScale);
            // Wrong boxes for the new round, with the box locked in the previous round placed
            // first, since false sorts before true.
            List<string> wrongs = Enumerable.Range(3, 4).Where(s => s != Sides()).Select(s => "box" + s).OrderBy(b => b != wrong).ToList();
            // Clicking that box now costs a life, so the lock lasted only one round.
            play.Do("click " + wrongs[0]);
            Assert.Equal(1, Play.Lives);
            play.Do("click " + wrongs[1]);
            play.Ends("lost");
        }

        // cap5game2: shapes stand for numbers in four chained equations.

        private static void Type(Play play, string box, int value) =>
            play.Do(value.ToString().Select(digit => "click key" + digit).Prepend("click " + box).ToArray());

        /// <summary>▲ × ▲ = ■, ■ − ▲ = ●, ● ÷ ▲ = ◆, ◆ ÷ ◆ = ★, with ▲ shown.</summary>
        private static void Solve(Play play)
        {
            // With ▲ = k the chain gives ■ = k², ● = k² − k, ◆ = (k² − k) ÷ k = k − 1 and ★ = 1;
            // for k = 3 that is 9, 6, 2 and 1.
            int k = int.Parse(Shows("q1a/number/digit"));
            Type(play, "q1c", k * k);
            Type(play, "q2c", k * k - k);
            Type(play, "q3c", k - 1);
            Type(play, "q4c", 1);
            play.Do("wait 3");
        }

        [Fact]
        public void ShapesAreNumbersIsWonBySolvingTheChainedEquations()
        {
            var play = new Play("cap5game2");
            for (int round = 0; round < 3; round++) Solve(play);
            play.Ends("won");
            Assert.DoesNotContain("AudibleSound", play.Text);
        }

        [Fact]
        public void ShapesAreNumbersJudgesATwoDigitAnswerWhole()
        {
            var play = new Play("cap5game2");
            // The test relies on the next round's square having two digits; with k = 4 the square
            // is 16, and pressing key 1 then key 7 is wrong.
            Play.Script<FormsMathGameManager>().minValue = 4;
            Solve(play);
            int k = int.Parse(Shows("q1a/number/digit")), square = k * k;
            play.Do("click q1c", $"click key{square / 10}");
            // A first digit alone is not judged yet.
            Assert.Equal(3, Play.Lives);
            play.Do("click eraser");
            Assert.False(Play.Visible("q1c/first"));
            play.Do($"click key{square / 10}", $"click key{(square + 1) % 10}");
            // A wrong second digit costs one life and clears the first digit as well.
            Assert.Equal(2, Play.Lives);
            Assert.False(Play.Visible("q1c/first"));
            play.Do($"click key{square / 10}", $"click key{square % 10}");
            // The right square is carried into q2a as its two digits.
            Assert.Equal(square.ToString(), Shows("q2a/first") + Shows("q2a/second"));
            play.Do("click q4c", "click q4c", "click key2");
            // Clicking q4c twice and then key2 leaves lives at 2.
            Assert.Equal(2, Play.Lives);
            play.Do("click q4c", "click key2", "click key3");
            // With q4c selected once, keys 2 and 3 take the last two lives.
            play.Ends("lost");
        }

        [Fact]
        public void AShapeWhoseNumberGrowsToTwoDigitsShowsOnlyTheTwoDigitDisplay()
        {
            new Play("cap5game2");
            var form = Play.Get<FormsMathForm>("q1c");
            form.askedNumber = 4;
            // The form is first set up for 4, then for 16, to pass from one digit to two.
            form.SetHoverLenghtAndNumber();
            form.askedNumber = 16;
            form.SetHoverLenghtAndNumber();
            form.SetNumberForm(16);
            form.numberScript.SetNumberActive(true);
            Assert.False(Play.Visible("q1c/number/digit"));
            // Only the two-digit display is visible, and it reads 16.
            Assert.Equal(16, Number("q1c/number"));
        }

        // cap5game3: count the shapes, click their number.

        private static string CountAnswer(bool right) =>
            Answers(4).First(a => (Number(a) == Play.Find(Shows("picture")).transform.childCount) == right);

        [Fact]
        public void CountTheShapesIsWonByClickingTheCountOfDistinctAnswers()
        {
            var play = new Play("cap5game3");
            var pictures = new List<string>();
            for (int round = 0; round < 5; round++)
            {
                pictures.Add(Shows("picture"));
                // Every round shows four different answers, so exactly one of them matches the
                // shape count.
                Assert.Equal(4, Answers(4).Select(Number).Distinct().Count());
                play.Do("click " + CountAnswer(true), "wait 2.5");
            }
            play.Ends("won");
            Assert.Equal(5, pictures.Distinct().Count());
            // The five rounds use five different pictures, and the first two come from picture1 to
            // picture3.
            Assert.Subset(new HashSet<string> { "picture1", "picture2", "picture3" }, pictures.Take(2).ToHashSet());
        }

        [Fact]
        public void CountTheShapesChargesAWrongAnswerOnce()
        {
            var play = new Play("cap5game3");
            string wrong = CountAnswer(false);
            // The same wrong answer clicked twice costs only one life.
            play.Do("click " + wrong, "click " + wrong);
            Assert.Equal(2, Play.Lives);
            string right = CountAnswer(true);
            // The two remaining wrong answers take the last two lives.
            foreach (string answer in Answers(4).Where(a => a != wrong && a != right).ToList()) play.Do("click " + answer);
            play.Ends("lost");
        }

        // cap5game4: click the answer naming the element shown.

        private static string[] ElementAnswers(bool right) =>
            Answers(3).Where(a => Shows("picture").EndsWith("_" + Shows(a)) == right).ToArray();

        [Fact]
        public void MatchTheElementIsWonByClickingTheOneAnswerThatNamesIt()
        {
            var play = new Play("cap5game4");
            // Exactly one answer names the element, that is, the picture's name ends in "_" plus
            // that answer's shown child; 3.5 s lets the next round load.
            for (int round = 0; round < 5; round++) play.Do("click " + Assert.Single(ElementAnswers(true)), "wait 3.5");
            play.Ends("won");
        }

        [Fact]
        public void MatchTheElementGreysAWrongAnswerUntilTheNextRound()
        {
            var play = new Play("cap5game4");
            string wrong = ElementAnswers(false)[0];
            play.Do("click " + wrong, "click " + wrong);
            Assert.Equal(2, Play.Lives);
            // A wrongly clicked answer gets an EDUGrayscale component, and clicking it again costs
            // nothing.
            Assert.NotNull(Play.Get<EDUGrayscale>(wrong));
            play.Do("click " + ElementAnswers(true)[0], "wait 2.9");
            play.Do("click " + ElementAnswers(false)[0]);
            // A wrong click 2.9 s after the right answer costs no life.
            Assert.Equal(2, Play.Lives);
            play.Do("wait 0.5");
            // Half a second later the new round has started and no answer is greyed.
            Assert.All(Answers(3), a => Assert.Null(Play.Get<EDUGrayscale>(a)));
            foreach (string answer in ElementAnswers(false)) play.Do("click " + answer);
            play.Ends("lost");
        }

        // cap5game5: put the shape in the cell named by a letter and a number.

        private static string Cell() => Shows("letter")[^1..] + Shows("number")[^1..];

        [Fact]
        public void PlaceOnTheGridIsWonOnceEveryLetterWasAsked()
        {
            var play = new Play("cap5game5");
            var letters = new HashSet<char>();
            for (int round = 0; round < 8; round++)
            {
                // The cell is the last letter of the shown letter followed by the last character
                // of the shown number, such as "A1".
                letters.Add(Cell()[0]);
                play.Do("click " + Cell(), "wait 1.2");
            }
            play.Ends("won");
            // Eight rounds ask eight different letters.
            Assert.Equal(8, letters.Count);
        }

        [Fact]
        public void PlaceOnTheGridChargesARepeatedWrongCellOnceAndAFilledCellNoMore()
        {
            var play = new Play("cap5game5");
            string cell = Cell(), wrong = cell == "A1" ? "B1" : "A1";
            // A wrong cell clicked twice costs one life.
            play.Do("click " + wrong, "click " + wrong);
            Assert.Equal(2, Play.Lives);
            // After the right cell is filled, a wrong click, and then a click on the filled cell
            // in the next round, cost nothing more.
            play.Do("click " + cell, "click " + wrong, "wait 1.2", "click " + cell);
            Assert.Equal(2, Play.Lives);
            // Two cells that are neither the filled one nor the current answer take the last two
            // lives.
            foreach (string other in new[] { "A1", "B1", "C1" }.Where(c => c != cell && c != Cell()).Take(2).ToList()) play.Do("click " + other);
            play.Ends("lost");
        }
    }
}
