// The shape and fraction games: compare fractions by shading, name the shaded fraction, count a
// shape's sides, shapes standing for numbers, count shapes, match an element, place a shape on a grid.
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

namespace Mate3.Example
{
    public static partial class Scenes
    {
        private static readonly (string name, int pieces)[] FractionForms = { ("triangle", 3), ("square", 4), ("hexagon", 6) };

        /// <summary>
        /// Shade pieces of the right shape ("partN") so that the sign between the two fractions
        /// holds, then check. Both shapes show the same form, so the denominators match.
        /// </summary>
        [Scene("cap4game1")]
        private static void CompareFractions()
        {
            Make.Camera();
            Make.CloseButton();
            ObjectSequence shown = FormSet("shown", -4, "piece", false), toShade = FormSet("toShade", 4, "part", true);
            Make.Add<FormCompareFractionGameManager>(Make.Obj("game"),
                "life", Make.Lives(), "clickFX", Make.Clip("click"), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"),
                "allForm", toShade.GetComponentsInChildren<FormCompareFractionForm>(true).SelectMany(f => f.formPiece).ToArray(),
                "completedForm", shown, "toCompleteForm", toShade,
                "semn", Make.Sequence("sign", null, 0, 0, ">", "<", "="),
                "checkButton", Make.Box("check", null, 0, -3.5f, 1.5f, 0.8f),
                "confetiFX", Make.Effect("confetti"), "toAsk", 5);
        }

        /// <summary>One FormCompareFractionForm a form, its pieces in a row, the fraction below.</summary>
        private static ObjectSequence FormSet(string name, float x, string piece, bool clickable)
        {
            GameObject set = Make.Obj(name, null, x, 0.5f);
            foreach (var (form, pieces) in FractionForms)
            {
                GameObject go = Make.Obj(form, set.transform);
                Make.Add<FormCompareFractionForm>(go, "formPiece", Pieces(go.transform, piece, pieces, clickable),
                    "numaratorScript", FractionNumber(Make.Obj("numerator", go.transform, 0, -1.5f)),
                    "numitorScript", FractionNumber(Make.Obj("denominator", go.transform, 0, -2.3f)));
            }
            return set.AddComponent<ObjectSequence>();
        }

        /// <summary>Pieces "name1".."nameN" in a row, each showing "empty" or "shaded".</summary>
        private static ObjectSequence[] Pieces(Transform form, string name, int count, bool clickable) =>
            Enumerable.Range(1, count).Select(i =>
            {
                float x = (i - (count + 1) / 2f) * 0.7f;
                GameObject go = clickable ? Make.Box(name + i, form, x, 0, 0.6f, 0.6f) : Make.Obj(name + i, form, x, 0);
                Make.Sprite("empty", go.transform);
                Make.Sprite("shaded", go.transform);
                return go.AddComponent<ObjectSequence>();
            }).ToArray();

        /// <summary>
        /// Makes the object a number of one or two digits: a sequence of "digit" (one digit) and
        /// "digits" ("tens", "units").
        /// </summary>
        private static (ObjectSequence sequence, ObjectSequence one, ObjectSequence[] two) Digits(GameObject go)
        {
            ObjectSequence one = Make.Digit("digit", go.transform);
            GameObject digits = Make.Obj("digits", go.transform);
            ObjectSequence[] two = { Make.Digit("tens", digits.transform, -0.2f), Make.Digit("units", digits.transform, 0.2f) };
            return (go.AddComponent<ObjectSequence>(), one, two);
        }

        private static FormCompareFractionNumber FractionNumber(GameObject go)
        {
            var (sequence, one, two) = Digits(go);
            return Make.Add<FormCompareFractionNumber>(go, "numberSeqeunce", sequence, "oneDigit", one, "twoDigit", two);
        }

        /// <summary>The keys 0 to 9 in a row, each "keyN" holding the clickable digit sequence "digit".</summary>
        private static ObjectSequence[] Keys(float y) => Enumerable.Range(0, 10)
            .Select(i => Make.Key("digit", Make.Obj("key" + i, null, (i - 4.5f) * 0.8f, y).transform, 0, 0, 0.6f, Make.DigitNames, i)).ToArray();

        /// <summary>
        /// Type the fraction of the shape that is shaded: click the numerator's key, then the
        /// denominator's, then check; the eraser takes back the last digit.
        /// </summary>
        [Scene("cap4game2")]
        private static void NameTheFraction()
        {
            Make.Camera();
            Make.CloseButton();
            GameObject shape = Make.Obj("shape", null, -2, 1.5f);
            foreach (var (form, pieces) in FractionForms.Append(("octagon", 8)))
            {
                GameObject go = Make.Obj(form, shape.transform);
                Make.Add<FormFractionForm>(go, "formPiece", Pieces(go.transform, "piece", pieces, false));
            }
            Make.Add<FormFractionGameManager>(Make.Obj("game"),
                "life", Make.Lives(), "clickFX", Make.Clip("click"), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"),
                "numbers", new[] { Make.Digit("numerator", null, 3, 2), Make.Digit("denominator", null, 3, 1) },
                "numberButtons", Keys(-3), "form", shape.AddComponent<ObjectSequence>(),
                "checkButton", Make.Box("check", null, 5, 1.5f, 1.5f, 0.8f), "confetiFX", Make.Effect("confetti"),
                "eraser", Make.Box("eraser", null, 5, 0.5f, 1.5f, 0.8f), "hover", Make.Sprite("cursor").gameObject, "toAsk", 5);
        }

        /// <summary>
        /// A shape flies in; click the box ("box3".."box6") with its number of sides. A wrong box
        /// shrinks and stays locked for the round.
        /// </summary>
        [Scene("cap5game1")]
        private static void CountTheSides()
        {
            Make.Camera();
            Make.CloseButton();
            const float baseY = -3;
            FormSideBox[] boxes = Enumerable.Range(0, 4).Select(i =>
            {
                GameObject box = Make.Box("box" + (i + 3), null, -4.5f + i * 3, baseY, 2, 1.5f);
                ObjectSequence sides = Make.Sequence("sides", box.transform, 0, 0, "3", "4", "5", "6");
                sides.setCurrentChildIndex(i);
                return Make.Add<FormSideBox>(box, "sideNumberSequence", sides);
            }).ToArray();
            GameObject shape = Make.Obj("shape", null, -10, 1.5f);
            ObjectSequence[] kinds =
            {
                Make.Sequence("triangles", shape.transform, 0, 0, "equilateral", "right", "isosceles"),
                Make.Sequence("quadrilaterals", shape.transform, 0, 0, "square", "rectangle", "rhombus", "trapezoid"),
                Make.Sequence("pentagons", shape.transform, 0, 0, "pentagon", "house"),
                Make.Sequence("hexagons", shape.transform, 0, 0, "hexagon", "honeycomb"),
            };
            Make.Add<FormSideGameManager>(Make.Obj("game"),
                "life", Make.Lives(), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"), "boxes", boxes,
                "formInitialPos", Make.Obj("shapeIn", null, 0, 1.5f).transform, "formOutPos", Make.Obj("shapeOut", null, -10, 1.5f).transform,
                "form", Make.Add<FormSideBox>(shape, "sideNumberSequence", shape.AddComponent<ObjectSequence>()),
                "formSideTypes", kinds, "starFX", Make.Effect("stars"), "boxYposOffset", baseY, "toAsk", 5);
        }

        /// <summary>
        /// Four equations of coloured shapes, one colour a number: ▲ × ▲ = ■, ■ − ▲ = ●, ● ÷ ▲ = ◆,
        /// ◆ ÷ ◆ = ★. The ▲ shapes show their number; click an empty shape ("q2c": equation 2, third
        /// shape), then the keys of its number. Shapes of one colour fill in together.
        /// </summary>
        [Scene("cap5game2")]
        private static void ShapesAreNumbers()
        {
            Make.Camera();
            Make.CloseButton();
            var q = new FormsMathForm[5, 3];
            string[] signs = { "x", "-", ":", ":" };
            for (int row = 1; row <= 4; row++)
            {
                GameObject equation = Make.Obj("equation" + row, null, -2, 4.5f - row * 1.6f);
                for (int col = 0; col < 3; col++)
                {
                    bool known = (row, col) is (1, 0) or (1, 1) or (2, 1) or (3, 1);
                    q[row, col] = MathForm($"q{row}{(char)('a' + col)}", equation.transform, col * 2.4f, !known,
                        row == 4 && col == 2 ? new[] { "white" } : new[] { "red", "blue", "green", "yellow" });
                    if (col < 2) Make.Sprite(col == 0 ? signs[row - 1] : "=", equation.transform, col * 2.4f + 1.2f, 0, 0.4f, 0.4f);
                }
            }

            FormsMathForm[][] sets = { new[] { q[1, 0], q[1, 1], q[2, 1], q[3, 1] }, new[] { q[1, 2], q[2, 0] }, new[] { q[2, 2], q[3, 0] }, new[] { q[3, 2], q[4, 0], q[4, 1] }, new[] { q[4, 2] } };
            foreach (FormsMathForm[] set in sets.Skip(1))
            {
                foreach (FormsMathForm form in set)
                {
                    Make.Set(form.GetComponent<ClickableBoxPair>(), "clickableBoxPairs",
                        set.Where(f => f != form).Select(f => f.GetComponent<ClickableBoxPair>()).ToArray());
                }
            }

            GameObject game = Make.Obj("game");
            var questions = new FormsMathQuestion[4];
            for (int i = 0; i < 4; i++)
            {
                // The first operand of each equation array is its known number: ▲, ▲, ▲, ◆.
                FormsMathForm[] forms = i == 0 || i == 3 ? new[] { q[i + 1, 0], q[i + 1, 1], q[i + 1, 2] } : new[] { q[i + 1, 1], q[i + 1, 0], q[i + 1, 2] };
                questions[i] = Make.Add<FormsMathQuestion>(Make.Obj("question" + (i + 1), game.transform), "formsQuestion" + (i + 1), forms);
            }
            Make.Add<FormsMathGameManager>(game,
                "life", Make.Lives(), "clickFX", Make.Clip("click"), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"),
                "numberButtons", Keys(-3.8f), "question1", questions[0], "question2", questions[1],
                "question3", questions[2], "question4", questions[3], "eraser", Make.Box("eraser", null, 5.5f, -3.8f, 1.5f, 0.8f),
                "starsFX", Make.CleanedEffect("stars"),
                "clickableBoxPairs", sets.Skip(1).SelectMany(s => s).Select(f => f.GetComponent<ClickableBoxPair>()).ToArray(),
                "toAsk", 3, "minValue", 2, "maxValue", 9,
                "formsSet1", sets[0], "formsSet2", sets[1], "formsSet3", sets[2], "formsSet4", sets[3], "startForm", q[1, 0]);
        }

        /// <summary>
        /// A shape of the colours given, with its number ("number") and, where it is to be found,
        /// an answer box: the cursor and the typed digits "first" and "second".
        /// </summary>
        private static FormsMathForm MathForm(string name, Transform parent, float x, bool box, string[] colours)
        {
            GameObject go = Make.Obj(name, parent, x, 0);
            GameObject number = Make.Obj("number", go.transform);
            var (sequence, one, two) = Digits(number);
            FormsMathFormNumberHover[] marks = new[] { "mark", "markTens", "markUnits" }.Select(m =>
            {
                SpriteRenderer mark = Make.Sprite(m, go.transform, 0, -0.6f, 0.4f, 0.1f);
                mark.gameObject.SetActive(false);
                return Make.Add<FormsMathFormNumberHover>(mark.gameObject, "hoverRenderer", mark);
            }).ToArray();
            FormsMathForm form = Make.Add<FormsMathForm>(go, "formSequence", Make.Sequence("colour", go.transform, 0, 0, colours),
                "numberScript", Make.Add<FormsMathFormNumber>(number, "numberSequence", sequence, "oneDigitSequence", one,
                    "oneDigitHover", marks[0], "twoDigitSequence", two, "twoDigitHover", marks.Skip(1).ToArray()));
            if (box)
            {
                go.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
                ObjectSequence[] typed = { Make.Digit("first", go.transform, -0.2f), Make.Digit("second", go.transform, 0.2f) };
                foreach (ObjectSequence digit in typed) digit.gameObject.SetActive(false);
                GameObject cursor = Make.Sprite("cursor", go.transform, 0, -0.4f, 0.3f, 0.1f).gameObject;
                Make.Add<ClickableBoxPair>(go, "hover", cursor, "numbers", typed);
            }
            return form;
        }

        /// <summary>
        /// Count the shapes of the picture shown and click the answer ("answer1".."answer4") with
        /// their number. The first two pictures are easy ones.
        /// </summary>
        [Scene("cap5game3")]
        private static void CountTheShapes()
        {
            Make.Camera();
            Make.CloseButton();
            GameObject picture = Make.Obj("picture", null, 0, 1.5f);
            string[] kinds = { "circle", "square", "triangle" };
            int[] counts = { 2, 3, 4, 5, 6, 7, 9, 12 };
            for (int p = 0; p < counts.Length; p++)
            {
                GameObject go = Make.Obj("picture" + (p + 1), picture.transform);
                for (int i = 0; i < counts[p]; i++) Make.Sprite(kinds[(i + p) % 3], go.transform, (i % 6 - 2.5f) * 0.8f, i / 6 * 0.8f, 0.6f, 0.6f);
                Make.Add<ShapeCountShape>(go, "shapeCount", counts[p]);
            }
            FormCompareFractionNumber[] answers = Enumerable.Range(1, 4)
                .Select(i => FractionNumber(Make.Box("answer" + i, null, -4.5f + (i - 1) * 3, -3, 1.5f, 1.2f))).ToArray();
            Make.Add<ShapeCountGameManager>(Make.Obj("game"),
                "life", Make.Lives(), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"), "numberButtons", answers,
                "shapeSequence", picture.AddComponent<ObjectSequence>(), "explosionFX", Make.Effect("explosion"),
                "toAsk", 5, "formeUsoareIndex", new[] { 0, 1, 2 });
        }

        /// <summary>Click the answer ("answer1".."answer3") naming the element that the picture shows.</summary>
        [Scene("cap5game4")]
        private static void MatchTheElement()
        {
            Make.Camera();
            Make.CloseButton();
            string[] elements = { "vertex", "side", "angle", "face", "edge" };
            ObjectSequence[] answers = Enumerable.Range(1, 3).Select(i =>
            {
                GameObject answer = Make.Box("answer" + i, null, -4 + (i - 1) * 4, -3, 3, 1.2f);
                foreach (string element in elements) Make.Sprite(element, answer.transform);
                return answer.AddComponent<ObjectSequence>();
            }).ToArray();
            GameObject stars = Make.Hidden(Make.Obj("stars"));
            Make.Add<ShapeElementTypeGame>(Make.Obj("game"),
                "stars", stars, "lifeHud", Make.Lives(), "hitFx", Make.Clip("hit"), "goodFx", Make.Clip("good"),
                "elements", Make.Sequence("picture", null, 0, 1.5f, "cube_vertex", "square_side", "triangle_angle", "cube_face", "cube_edge"),
                "answerButtons", answers, "toAsk", 5);
        }

        /// <summary>
        /// A shape waits beside an 8 by 8 grid, columns A to H, rows 1 (bottom) to 8; click the
        /// cell ("C5") that the letter and the number name. One round a letter.
        /// </summary>
        [Scene("cap5game5")]
        private static void PlaceOnTheGrid()
        {
            Make.Camera();
            Make.CloseButton();
            const string letters = "ABCDEFGH";
            var grid = new GridRep
            {
                rows = Enumerable.Range(0, 8).Select(row => new GridRep.Row
                {
                    elements = Enumerable.Range(0, 8).Select(col => Make.Box($"{letters[col]}{8 - row}", null, -2.8f + col * 0.8f, 2.8f - row * 0.8f, 0.75f, 0.75f)).ToArray(),
                }).ToArray(),
            };
            GameObject stars = Make.Hidden(Make.Obj("stars"));
            Make.Add<ShapeLocalizationGame>(Make.Obj("game"),
                "stars", stars, "lifeHud", Make.Lives(), "hitFx", Make.Clip("hit"), "goodFx", Make.Clip("good"),
                "starsFX", Make.CleanedEffect("starsFX"),
                "letterSequence", Make.Sequence("letter", null, -6, 3, letters.Select(l => "label_letter_" + l).ToArray()),
                "numberSequence", Make.Sequence("number", null, -5, 3, Enumerable.Range(1, 8).Select(n => "label_number_" + n).ToArray()),
                "formSequencePrefab", Make.Prefab(Make.Sequence("shape", null, 0, 0, "circle", "square", "triangle", "star")),
                "grid", grid, "formSpawnPoint", Make.Obj("shapeSpawn", null, -6, 0).transform);
        }
    }
}
