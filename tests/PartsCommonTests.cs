// General helpers (EduUtils.Common) and small parts, called directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Common;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Visual;
using Mate3.Example;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;
using Object = UnityEngine.Object;

namespace Mate3.Tests
{
    /// <summary>One of a kind, for DuplicateSafeComponent.</summary>
    public class Solo : DuplicateSafeComponent<Solo>
    {
        /// <summary>
        /// Counts SafeStart calls, so the test can tell which instance actually started.
        /// </summary>
        public int starts;

        protected override void SafeStart() => starts++;
    }

    public partial class PartsTests
    {
        /// <summary>
        /// True while any object the engine host holds is named name.
        /// </summary>
        private static bool Alive(string name) => Objects.Any(go => go.name == name);

        [Fact]
        public void AShuffleIsReplayedOnAParallelArrayOrList()
        {
            Fresh();
            char[] names = "abcdefghij".ToCharArray();
            int[] places = Enumerable.Range(0, 10).ToArray();
            var list = places.ToList();
            // randomize shuffles names. The SameOrder calls replay that same order on places and
            // list, so names[k] becomes "abcdefghij"[places[k]].
            ArrayUtils.randomize(ref names);
            ArrayUtils.randomizeSameOrder(ref places);
            ArrayUtils.randomizeListSameOrder(ref list);
            Assert.Equal(names, places.Select(i => "abcdefghij"[i]));
            Assert.Equal(places, list);
            Assert.NotEqual(Enumerable.Range(0, 10), places);

            // randomizeList also records its order, which randomizeSameOrder then replays on the
            // already shuffled names.
            ArrayUtils.randomizeList(ref list);
            ArrayUtils.randomizeSameOrder(ref names);
            Assert.Equal(names, list.Select(i => "abcdefghij"[i]));

            int[] shorter = new int[9];
            // Replaying on an array of a different length throws, as does replaying after
            // lastOrder is cleared.
            Assert.Throws<Exception>(() => ArrayUtils.randomizeSameOrder(ref shorter));
            ArrayUtils.lastOrder = null;
            Assert.Throws<Exception>(() => ArrayUtils.randomizeListSameOrder(ref list));
        }

        [Fact]
        public void ArrayComparisonsKeepTheirOwnRules()
        {
            // compareArrays treats {1,1,2} and {1,2,2} as equal though their counts differ, but
            // fails on differing values. compareOrderedArrays fails when the order differs.
            // getCommonElements keeps the first array's duplicates.
            Assert.True(ArrayUtils.compareArrays(new[] { 1, 1, 2 }, new[] { 1, 2, 2 }));
            Assert.False(ArrayUtils.compareArrays(new[] { 1, 2 }, new[] { 1, 3 }));
            Assert.False(ArrayUtils.compareOrderedArrays(new[] { 1, 2 }, new[] { 2, 1 }));
            Assert.Equal(new[] { 2, 2 }, ArrayUtils.getCommonElements(new[] { 2, 2, 3 }, new[] { 2 }));
            Assert.True(ArrayUtils.hasDuplicates(new[] { 1, 2, 1 }));
            Assert.False(ArrayUtils.hasDuplicates(new[] { 1, 2, 3 }));
        }

        [Fact]
        public void OnlyOneDuplicateSafeComponentOfAKindRunsUntilItIsDestroyed()
        {
            Fresh();
            Solo first = Make.Obj("first").AddComponent<Solo>(), second = Make.Obj("second").AddComponent<Solo>();
            // The second instance is disabled and never started, and an error is logged.
            Assert.Equal((1, 0), (first.starts, second.starts));
            Assert.False(second.enabled);
            Assert.Contains("[Error] A Solo has more then 1 instance active.", log.ToString());
            // Destroying the disabled copy leaves first active, so a third copy is still refused.
            Object.DestroyImmediate(second.gameObject);
            Assert.False(Make.Obj("third").AddComponent<Solo>().enabled);
            Object.DestroyImmediate(first.gameObject);
            // Once first is gone, a new instance starts normally.
            Assert.Equal(1, Make.Obj("fourth").AddComponent<Solo>().starts);
        }

        [Fact]
        public void AStandaloneCoroutineStepsOnceAFrameOnItsOwnObjectThenGoes()
        {
            Fresh();
            int steps = 0;
            IEnumerator Count()
            {
                for (int i = 0; i < 3; i++)
                {
                    steps++;
                    yield return new WaitForSeconds(10);
                }
            }
            StandaloneCoroutineHelper.StartCoroutine(Count(), "runner");
            // The first step runs at the start call.
            Assert.Equal(1, steps);
            // Each frame advances one step although the coroutine waits ten seconds.
            RunFrames(2);
            Assert.Equal(3, steps);
            RunFrame();
            Assert.True(Alive("runner"));
            // After the three steps, one frame ends the coroutine and the next removes its object.
            RunFrame();
            Assert.False(Alive("runner"));

            // With DestroyMode.NONE and true, the object outlives the scene load and keeps
            // stepping.
            StandaloneCoroutineHelper.StartCoroutine(Count(), "kept", StandaloneCoroutineHelper.DestroyMode.NONE, true);
            LoadScene("Outro");
            RunFrames(3);
            Assert.Equal(6, steps);
            Assert.True(Alive("kept"));
        }

        [Fact]
        public void TheCameraKeeps16By9WithBarsAboveAndBelowOrAtTheSides()
        {
            Fresh();
            string Fit(int w, int h)
            {
                Camera.main.GetComponent<EDUCam>().updateAspect(w, h);
                Rect r = Camera.main.rect;
                return FormattableString.Invariant($"{r.x:0.###} {r.y:0.###} {r.width:0.###} {r.height:0.###}");
            }
            // 4:3 is narrower than 16:9, so the height is (4/3)/(16/9) = 0.75 with 0.125 bars
            // above and below. 2560x1080 is wider, so the width is 0.75 with bars at the sides.
            Assert.Equal("0 0.125 1 0.75", Fit(1024, 768));
            Assert.Equal("0.125 0 0.75 1", Fit(2560, 1080));
        }

        [Fact]
        public void SharesAreExactPercentagesRoundedDownOfANumberUpToMax()
        {
            Fresh();
            var (number, shares, percentages) = NumberAllocator.GenerateAndAllocateNumbers(900, 900, 13, 45, 1);
            Assert.Equal(900, number);
            // Shares are 13%, 45% and 1% of 900. For 1234 at 12%, 148.08 rounds down to 148.
            Assert.Equal(new[] { 117, 405, 9 }, shares);
            Assert.Equal(new[] { 13, 45, 1 }, percentages);
            Assert.Equal(new[] { 148 }, NumberAllocator.GenerateAndAllocateNumbers(1234, 1234, 12).Item2);
            // Over 40 tries with the range 5..6, the result 6 appears, so the maximum can be
            // reached.
            Assert.Contains(6, Enumerable.Range(0, 40).Select(_ => NumberAllocator.GenerateAndAllocateNumbers(5, 6).Item1));
        }

        [Fact]
        public void TheDivisionTableRefusesZeroWithItsOwnMessage()
        {
            var table = Make.Obj("table").AddComponent<DivisionTable>();
            Assert.Equal("Divisor cannot be zero.", Assert.Throws<DivideByZeroException>(() => table.Divide(1, 0)).Message);
            Assert.Equal("Divisor cannot be zero.", Assert.Throws<DivideByZeroException>(() => table.DivideWithRemainder(1, 0)).Message);
        }

        [Fact]
        public void AFractionNumberShowsItsDigitAndIsPressedEvenWhenHidden()
        {
            Fresh();
            GameObject go = Make.Obj("fraction");
            // Children "0".."9" are the digit faces.
            for (int i = 0; i < 10; i++) Make.Sprite(i.ToString(), go.transform);
            go.AddComponent<BoxCollider2D>();
            var number = go.AddComponent<FractionNumber>();
            var pressed = new List<FractionNumber>();
            number.OnNumberClick += pressed.Add;
            // The frame lets the component start before it is used.
            RunFrame();
            number.SetNumber(3);
            number.Hide();
            var face = Session.Find("fraction/3").GetComponent<SpriteRenderer>();
            Assert.Equal(Color.clear, face.color);
            // Even while hidden, a press is reported through OnNumberClick.
            Press(go.transform.position);
            Assert.Equal(new[] { number }, pressed);
            number.Show();
            Assert.Equal(Color.white, face.color);
            number.RemoveNumber();
            // RemoveNumber sets the index back to 0.
            Assert.Equal(0u, number.CurrentChildIndex);
        }

        [Fact]
        public void AFormFractionNumberShowsOneOrTwoDigitsAndPulsesTheirHovers()
        {
            Fresh();
            ObjectSequence frame = Make.Sequence("frame", null, 0, 0, "one", "two"), one = Make.Digit("one");
            ObjectSequence[] two = { Make.Digit("tens"), Make.Digit("units") };
            SpriteRenderer[] hovers = { Make.Sprite("hover"), Make.Sprite("hover0"), Make.Sprite("hover1") };
            // The frame's child "one" holds the single digit and "two" holds tens and units. Each
            // layout has its own hover objects.
            var n = Make.Add<FormFractionNumber>(Make.Obj("number"), "numberSeqeunce", frame, "oneDigit", one, "twoDigit", two,
                "oneDigitHover", hovers[0].gameObject, "twoDigitHover", new[] { hovers[1].gameObject, hovers[2].gameObject });
            string Alphas(float seconds)
            {
                RunSeconds(seconds);
                return string.Join(" ", hovers.Select(h => Math.Round(h.color.a, 2)));
            }
            n.SetNumber(12);
            // 12 selects the two-digit child (index 1) with tens 1 and units 2.
            Assert.Equal(new uint[] { 1, 1, 2 }, new[] { frame, two[0], two[1] }.Select(s => s.CurrentChildIndex));
            n.HoverActive(true);
            n.HoverActive(true);
            // The second HoverActive(true) does not change the pulse. After 0.5 seconds the
            // two-digit hovers are at alpha 0.5 while the unused one-digit hover stays at 1.
            Assert.Equal("1 0.5 0.5", Alphas(0.5f));
            n.HoverActive(false);
            // After hovering is turned off, every hover is back at full alpha.
            Assert.Equal("1 1 1", Alphas(1.2f));

            n.SetNumber(7);
            // 7 selects the one-digit child, showing 7, and only its hover pulses.
            Assert.Equal(new uint[] { 0, 7 }, new[] { frame, one }.Select(s => s.CurrentChildIndex));
            n.HoverActive(true);
            Assert.Equal("0.5 1 1", Alphas(0.5f));
        }

        [Fact]
        public void AColourReachesAllChildrenEvenHiddenOnes()
        {
            Fresh();
            SpriteRenderer top = Make.Sprite("top"), child = Make.Sprite("child", top.transform), grandchild = Make.Sprite("grandchild", child.transform);
            child.gameObject.SetActive(false);
            // The inactive child and its own child are recoloured too.
            top.SetColorWithChildren(Color.red);
            Assert.All(new[] { top, child, grandchild }, r => Assert.Equal(Color.red, r.color));
        }

        [Fact]
        public void TheResolverNamesAChaptersGamesAndSetsThemUp()
        {
            Fresh();
            GameObject chapter = Make.Obj("cap4");
            Make.Obj("lesson", chapter.transform);
            GameObject a = Make.Obj("game", chapter.transform), b = Make.Obj("old game", chapter.transform);
            a.AddComponent<CircleCollider2D>();
            b.AddComponent<CircleCollider2D>();
            b.AddComponent<Element>();
            Make.Add<InterfaceCapResolver>(chapter, "tryToResolve", true);
            RunFrame();
            // Only children with a CircleCollider2D are renamed, as the chapter name plus "game"
            // plus the sibling index + 1. The lesson at index 0 keeps its name.
            Assert.Equal(new[] { "lesson", "cap4game2", "cap4game3" }, chapter.transform.Cast<Transform>().Select(t => t.name));
            foreach (GameObject game in new[] { a, b })
            {
                CircleCollider2D c = game.GetComponent<CircleCollider2D>();
                Assert.Equal((new Vector2(0, 1.35f), 1.35f), (c.offset, c.radius));
                Element e = Assert.Single(game.GetComponents<Element>());
                // Each game gets offset (0, 1.35) and radius 1.35. Each has exactly one Element,
                // including b, which already had one, typed GAME with ID equal to the sibling
                // index + 1.
                Assert.Equal((CapElementType.GAME, game.transform.GetSiblingIndex() + 1), (e.type, e.ElementID));
            }
        }

        [Fact]
        public void AGameButtonReportsAClickAndOpensTheIntroOnADoubleClick()
        {
            Fresh();
            GameObject go = Make.Box("cap2game3");
            var button = go.AddComponent<Mate3CapGameButton>();
            var clicked = new List<Mate3CapGameButton>();
            button.OnCapClick += clicked.Add;
            RunFrame();
            // "cap2game3" gives the intro name "c2i3".
            Assert.Equal("c2i3", button.Intro);
            Click(go);
            Assert.Equal(new[] { button }, clicked);
            // A second click on the same button loads the Intro scene.
            Click(go);
            Assert.Equal("Intro", ActiveScene);
        }

        [Fact]
        public void UgsInitReportsOnceOnItsFirstUpdate()
        {
            Fresh();
            var heard = new List<bool>();
            Make.Obj("ugs").AddComponent<UGSInit>().UGSInitComplete += heard.Add;
            RunFrames(3);
            // After three frames only one true report has arrived.
            Assert.Equal(new[] { true }, heard);
        }
    }
}
