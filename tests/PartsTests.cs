// Parts that no game holds, called as a scene or a caller would: gifts, division, igloo, shop, keypad, candy grid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Mate3.Example;
using MathUtil;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;
using Random = UnityEngine.Random;

namespace Mate3.Tests
{
    public partial class PartsTests
    {
        /// <summary>
        /// The StringWriter the current session writes to. Tests search it for warnings and log
        /// lines, so Fresh must run before any such check.
        /// </summary>
        private StringWriter log;

        /// <summary>A fresh engine and scenes, a seeded Random and a main camera.</summary>
        private void Fresh(int seed = 1)
        {
            // A new writer for every session keeps each test's log free of text from earlier runs.
            log = new StringWriter();
            new Session(log);
            // A fixed seed makes every random pick repeatable, and tests that loop over seeds get
            // different but still repeatable picks.
            Random.InitState(seed);
            // The camera becomes Camera.main, which StationIndicator takes as its mainCamera.
            Make.Camera();
        }

        /// <summary>Adds the script with its fields set before it wakes.</summary>
        private static T Wake<T>(GameObject go, params object[] fields) where T : Component
        {
            // The object is deactivated so the component does not wake while its fields are still
            // unset; reactivating it below wakes it with those fields in place.
            go.SetActive(false);
            T c = Make.Add<T>(go, fields);
            go.SetActive(true);
            return c;
        }

        private static void Press(Vector3 at, bool down = true)
        {
            // One frame runs after the pointer and button are set, so scripts read the press
            // during their update.
            SetPointerAtWorld(at);
            SetMouseButton(0, down);
            RunFrame();
        }

        /// <summary>
        /// A down frame then an up frame at the object's position, that is, two frames in all.
        /// </summary>
        private static void Click(GameObject go)
        {
            Press(go.transform.position);
            Press(go.transform.position, false);
        }

        /// <summary>
        /// Reads the number shown by the ObjectSequenceNumberDisplay on the same object as the
        /// given component.
        /// </summary>
        private static int Shown(Component number) => number.GetComponent<ObjectSequenceNumberDisplay>().currentNumber;

        /// <summary>
        /// Makes count number displays named gift0, gift1 and so on at x = i, and gives each a
        /// GiftTypeNumber whose number is that display.
        /// </summary>
        private static GiftTypeNumber[] Gifts(int count) => Enumerable.Range(0, count)
            .Select(i => Make.Number("gift" + i, null, i, 0))
            .Select(n => Make.Add<GiftTypeNumber>(n.gameObject, "number", n)).ToArray();

        [Fact]
        public void GiftAnswersHoldTheRightTotalOnceAndShuffledWrongOnes()
        {
            // Records where the right total landed for each seed, to show that its slot changes
            // from seed to seed.
            var rightSlots = new HashSet<int>();
            for (int seed = 1; seed <= 6; seed++)
            {
                Fresh(seed);
                GiftTypeNumber[] types = Gifts(2), answers = Gifts(4);
                var question = Make.Add<GiftQuestion>(Make.Obj("question"), "typeNumbers", types);
                ObjectSequence[] toys = Enumerable.Range(0, 3).Select(i => Make.Sequence("toy" + i, null, i, 2, "car", "doll")).ToArray();
                var gift = Make.Add<GiftAnswer>(Make.Obj("gift"), "question", question, "answers", answers.ToArray(), "toys", toys);
                RunFrame();
                gift.Answers(new Randomizer(0, 1));

                int total = types.Sum(Shown);
                int[] shown = answers.Select(Shown).ToArray();
                // The right total appears in exactly one slot, and the four slots together hold
                // four different numbers.
                Assert.Single(shown, total);
                Assert.Equal(4, shown.Distinct().Count());
                rightSlots.Add(Array.IndexOf(shown, total));
                // The first two toys show different children.
                Assert.NotEqual(toys[0].CurrentChildIndex, toys[1].CurrentChildIndex);
            }
            // Across seeds 1 to 6 the right answer sits in more than one slot.
            Assert.True(rightSlots.Count > 1);
        }

        [Fact]
        public void WrongTotalsStayAboveZeroWithinFiveAndNeverRepeat()
        {
            Fresh();
            var question = Make.Add<GiftQuestion>(Make.Obj("question"), "typeNumbers", Gifts(1), "maxNumber", 1);
            RunFrame();
            for (int i = 0; i < 5; i++) question.BadQuestion();
            // With one type and maxNumber 1, five calls give wrong totals of exactly 2 through 6
            // in some order, with no zero and no repeats.
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, question.badTotalList.OrderBy(n => n));
        }

        /// <summary>
        /// One digit display for each value, with its ImpartiriiNumber already holding that value.
        /// </summary>
        private static ImpartiriiNumber[] Digits(params int[] values) => values.Select(v =>
        {
            ObjectSequence d = Make.Digit("digit");
            return Make.Add<ImpartiriiNumber>(d.gameObject, "number", d, "currentNumber", v);
        }).ToArray();

        /// <summary>
        /// The question's termen1Intrebare and termen2Intrebare slots are blank digits of the same
        /// lengths as the given terms, and termen3 has three places to match numberLenght 3.
        /// </summary>
        private static ImpartiriiQuestion Division(ImpartiriiNumber[] dividend, ImpartiriiNumber[] divisor) =>
            Make.Add<ImpartiriiQuestion>(Make.Obj("question"), "termen1Raspuns", dividend, "termen2Raspuns", divisor,
                "termen1Intrebare", Digits(new int[dividend.Length]), "termen2Intrebare", Digits(new int[divisor.Length]),
                "termen3", Digits(0, 0, 0), "numberLenght", 3,
                "badHovers", new[] { Make.Obj("bad") }, "hovers", new[] { Make.Obj("hover") });

        [Fact]
        public void ADivisionShowsItsQuotientUnitsFirstAndHidesUnusedPlaces()
        {
            Fresh();
            ImpartiriiQuestion q = Division(Digits(8, 4), Digits(2));
            q.Init();
            Assert.Equal(new uint[] { 8, 4 }, q.termen1Intrebare.Select(d => d.number.CurrentChildIndex));
            // 84 ÷ 2 gives 42. Its digits show in termen3 units first, 2 then 4, and the unused
            // third place is hidden.
            Assert.Equal(42, q.finalNumber);
            Assert.Equal(new uint[] { 2, 4 }, q.termen3.Take(2).Select(d => d.number.CurrentChildIndex));
            Assert.Equal(new[] { true, true, false }, q.termen3.Select(d => d.gameObject.activeSelf));
            Assert.False(q.hovers[0].activeSelf || q.badHovers[0].activeSelf);

            // The first divisor digit is marked as skipped, so the divisor reads as 3 and 96 ÷ 3
            // gives 32, while the skipped place is hidden.
            ImpartiriiNumber[] divisor = Digits(0, 3);
            divisor[0].skip = true;
            q = Division(Digits(9, 6), divisor);
            q.Init();
            Assert.Equal(32, q.finalNumber);
            Assert.False(q.termen2Intrebare[0].gameObject.activeSelf);

            // A zero divisor makes Init throw DivideByZeroException.
            Assert.Throws<DivideByZeroException>(() => Division(Digits(9), Digits(0)).Init());
        }

        [Fact]
        public void IglooShapesFadeInStepByStepThenTheGameIsDone()
        {
            Fresh();
            SpriteRenderer[] shapes = { Make.Sprite("wall"), Make.Sprite("door") };
            // Both shapes start fully transparent.
            foreach (SpriteRenderer s in shapes) s.color = new Color(1, 1, 1, 0);
            var igloo = Make.Add<Igloo>(Make.Obj("igloo"), "shapeRenders", shapes, "fadeIndex", 0.5f);
            int done = 0;
            igloo.GameDone += () => done++;
            // Each step calls ShowShape once, then gives the fade 0.6 s before reading both
            // alphas.
            string Step()
            {
                igloo.ShowShape();
                RunSeconds(0.6f);
                return string.Join(" ", shapes.Select(s => s.color.a));
            }
            // With fadeIndex 0.5, each step adds half the alpha to the first shape that is not yet
            // full: the wall reaches 0.5 then 1, and only then does the door start.
            Assert.Equal("0.5 0", Step());
            Assert.Equal("1 0", Step());
            Assert.Equal(0, done);
            Assert.Equal("1 0.5", Step());
            Assert.Equal(0, done);
            Assert.Equal("1 1", Step());
            // GameDone fires once, and only when the last shape reaches full alpha.
            Assert.Equal(1, done);
        }

        [Fact]
        public void TheShopSpendsCoinsOnUpgradesUntilABarIsFullThenCloses()
        {
            Fresh();
            GameObject panel = Make.Obj("shop");
            ScalingBar Bar(string name)
            {
                var bar = Make.Add<ScalingBar>(Make.Obj(name, panel.transform), "fill", Make.Obj("fill").transform);
                // Bars start empty so the percentages read below come from the purchases alone.
                bar.precentage = 0;
                return bar;
            }
            Transform Button(string name, float x) => Make.Box(name, panel.transform, x, -2).transform;
            var shop = Wake<SantaShop>(panel, "boostBtn", Button("boost", -3), "fuelBtn", Button("fuel", -1),
                "cannonBtn", Button("cannon", 1), "CloseButton", Button("close", 3), "Currency", Make.Number("coins", places: 3),
                "BoostNumber", Make.Number("price"), "FuelNumber", Make.Number("price"), "CannonNumber", Make.Number("price"),
                "boostBar", Bar("boostBar"), "fuelBar", Bar("fuelBar"), "cannonBar", Bar("cannonBar"),
                "boostPrice", 50, "fuelPrice", 60, "cannonPrice", 20);
            int presses = 0, closed = 0;
            shop.ButtonClickEvent += () => presses++;
            shop.OnUpgradeCompllete += () => closed++;
            // Once the shop wakes, the price displays show 50, 60 and 20.
            Assert.Equal(new[] { 50, 60, 20 }, new[] { shop.BoostNumber, shop.FuelNumber, shop.CannonNumber }.Select(Shown));
            shop.Currency.setNumber(150);
            RunFrame();

            // All five clicks count as presses, but only some buy. Two boosts spend 100 and fill
            // the boost bar, the third is refused, fuel at 60 costs more than the 50 left, and
            // cannon at 20 leaves 150 − 120 = 30.
            foreach (string b in new[] { "boost", "boost", "boost", "fuel", "cannon" }) Click(Session.Find("shop/" + b));
            Assert.Equal(5, presses);
            Assert.Equal(new[] { 100f, 0, 20 }, new[] { shop.boostBar, shop.fuelBar, shop.cannonBar }.Select(b => b.precentage));
            // A full bar scales its fill to 1 on x.
            Assert.Equal(1, shop.boostBar.fill.localScale.x);
            Assert.Equal(30, Shown(shop.Currency));

            Click(shop.CloseButton.gameObject);
            // Closing hides the panel and raises OnUpgradeCompllete once.
            Assert.False(panel.activeSelf);
            Assert.Equal(1, closed);
        }

        private static (GameObject[] keys, MathNumberTyper typer) Keypad(params string[] special)
        {
            // The ten keys key0 to key9 lie at x = i − 5, so keys[i] types digit i.
            GameObject[] keys = Enumerable.Range(0, 10).Select(i => Make.Box("key" + i, null, i - 5, -3, 0.8f, 0.8f)).ToArray();
            var board = Make.Add<MathKeyboard>(Make.Obj("keyboard"), "numberKeys", keys);
            // Each special key is set on the keyboard through the field of that name and is placed
            // in the top row under the same name.
            for (int i = 0; i < special.Length; i++) Make.Set(board, special[i], Make.Box(special[i], null, i - 5, 3, 0.8f, 0.8f));
            // Index 10 of each digit's faces is "empty", the face a deleted place shows.
            string[] faces = "0 1 2 3 4 5 6 7 8 9 empty".Split();
            ObjectSequence[] digits = { Make.Sequence("d0", null, 0, 0, faces), Make.Sequence("d1", null, 1, 0, faces) };
            var typer = Make.Add<MathNumberTyper>(Make.Obj("typer"), "keyboard", board, "digits", digits);
            RunFrame();
            // Clear runs after the first frame so the typer starts from blank digits.
            typer.Clear();
            return (keys, typer);
        }

        [Fact]
        public void TypedDigitsMakeTheValueDeleteUndoesAndOtherKeysAreIgnored()
        {
            Fresh();
            var (keys, typer) = Keypad("DeleteKey", "MultiplyKey", "EqualKey");
            // Multiply and equal keys are present, so the typer warns that it only handles numbers
            // and delete.
            Assert.Contains("[Warning] MathNumberTyper only supports numbers and delete", log.ToString());
            var said = new List<string>();
            typer.keyboard.MathKeyPressed += (type, value, key) => said.Add($"{type} {value}");
            GameObject delete = Session.Find("DeleteKey");
            foreach (int k in new[] { 4, 2, 7 }) Click(keys[k]);
            // With two digit places, typing 4, 2 and 7 leaves 42 and drops the 7.
            Assert.Equal(42, typer.Value);
            Click(delete);
            Assert.Equal(4, typer.Value);
            // Delete removes the last digit, and its place shows face 10.
            Assert.Equal(10u, typer.digits[1].CurrentChildIndex);
            Click(delete);
            Click(delete);
            // After the three deletes emptied both places, multiply and equal leave the value
            // alone and 5 starts a new value.
            foreach (string k in new[] { "MultiplyKey", "EqualKey", "key5" }) Click(Session.Find(k));
            Assert.Equal(5, typer.Value);
            // The first five events are NUMBER 4, NUMBER 2, NUMBER 7 and two DELETEs. The keyboard
            // still reports multiply and equal with value −1, even though the typer ignores them.
            Assert.Equal(new[] { "DELETE -1", "MULTIPLY -1", "EQUAL -1", "NUMBER 5" }, said.Skip(5));
            typer.canType = false;
            // With canType off, a key press leaves the value at 5.
            Click(keys[1]);
            Assert.Equal(5, typer.Value);
        }

        [Fact]
        public void GridCellsKnowTheirPlaceAndTakeCandiesToTheirCentre()
        {
            Fresh();
            var grid = Make.Add<CandyCrushGrid>(Make.Obj("grid"), "columns", 3);
            var cells = new CandyCrushCellArray(6);
            // Cell i sits at x = i % 3 and y = −(i / 3), so cell 5 is at (2, −1).
            for (int i = 0; i < 6; i++) cells[i] = Make.Obj("cell" + i, grid.transform, i % 3, -(i / 3)).AddComponent<CandyCrushCell>();
            CandyCrushCell cell = cells[5];
            cell.ReCalcPosition = true;
            RunFrame();
            // After recalculation, cell 5 holds GridPoint(1, 2).
            Assert.Equal(new GridPoint(1, 2), cell.position);

            var candy = Make.Obj("candy", null, 5, 5).AddComponent<CandyCrushElement>();
            CandyCrushCell landed = null;
            cell.AnimationDone += c => landed = c;
            cell.AddCandy(candy);
            RunFrame();
            // One frame after the candy is added from (5, 5), the move has started but is not
            // finished.
            Assert.False(cell.isReady);
            RunSeconds(0.25f);
            Assert.Same(cell, landed);
            Assert.True(cell.isReady);
            // After 0.25 s the cell has raised AnimationDone with itself, is ready again, and the
            // candy sits exactly on the cell's position.
            Assert.Equal(cell.transform.position, candy.transform.position);
            Assert.Contains("Creating default config!", log.ToString());

            candy.transform.localScale = Vector3.one * 0.9f;
            cell.RemoveCandy();
            RunSeconds(0.25f);
            // Removing the candy brings its scale from 0.9 back to 1 within 0.25 s and leaves the
            // cell empty.
            Assert.Equal(Vector3.one, candy.transform.localScale);
            Assert.False(cell.HasCandy);
        }
    }
}
