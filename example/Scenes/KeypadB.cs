// The keypad games that ask a calculation and take the answer digit by digit: a product of
// candies, a division "n:4=q", stars hiding numbers of an equation, a distance split into parts,
// and an addition and a subtraction written in columns.
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Games.Cap7.Game5;
using MathUtil;
using ObvoVik.Scripts.Games.Cap3.Game2;
using Scripts.Games.Cap0.Game5;
using UnityEngine;

namespace Mate3.Example
{
    public static partial class Scenes
    {

        /// <summary>
        /// A multiplication shown with candies; the product is typed units first (the right-hand
        /// slot), then tens, and checked.
        /// </summary>
        [Scene("cap3game2")]
        private static void CandyMultiplication()
        {
            Make.Camera();
            Make.CloseButton();
            GameObject game = Make.Obj("CandyMultiplication");
            SimpleCalcGenerator calcs = Generator(game, MathOperation.MULTIPLICATION, 2, 9, 1, 10);
            GameObject[] candies = Enumerable.Range(0, 9).Select(i => Make.Sprite("candy" + i, null, -7 + i * 0.8f, 3, 0.6f, 0.6f).gameObject).ToArray();
            Make.Add<CandyMultiplicationCalc>(game, "lifeHud", Make.Lives(), "candys", candies,
                "firstNumber", Make.Digit("first", null, -3, 1), "secondNumber", Make.Number("second", null, -2, 1),
                "thirdNumber", Make.Digit("third", null, -3, 0), "fractionFirstNumber", Make.Digit("fracFirst", null, -3, -1),
                "fractionSecondNumber", Make.Number("fracSecond", null, -2, -1),
                "resultNumbers", new[] { Make.Digit("units", null, 1.4f, 1), Make.Digit("tens", null, 1, 1) },
                "hover", Make.Sprite("hover", null, 1.4f, 1, 0.4f, 0.6f).gameObject,
                "buttons", Keys(Make.DigitNames, -4, -3), "eraser", Make.Box("eraser", null, 3, -3),
                "checkButton", Make.Box("check", null, 5, -3), "stars", Make.Hidden(Make.Obj("stars")), "calcGenerator", calcs,
                "goodFXClip", Make.Clip("good"), "badFXClip", Make.Clip("bad"), "clickFXClip", Make.Clip("click"), "toAsk", 3);
        }

        /// <summary>A multiple of four is shown; "n:4=q" is typed into seven cells and checked.</summary>
        [Scene("cap7game5")]
        private static void DivisionCalc()
        {
            Make.Camera();
            Make.CloseButton();
            string[] labels = Make.DigitNames.Append("=").Append(":").ToArray();
            Make.Add<DivisionCalcGame>(Make.Obj("DivisionCalc"), "life", Make.Lives(),
                "textNumber", Make.Number("number", null, 0, 2.5f), "calcNumbers", Cells("cell", null, labels, 7, -1.5f, 1),
                "hover", Make.Sprite("hover", null, -1.5f, 1, 0.4f, 0.6f).gameObject, "numbers", Keys(labels, -4, -2.5f),
                "eraser", Make.Box("eraser", null, 3, -2.5f), "checkButton", Make.Box("check", null, 5, -2.5f),
                "stars", Make.Hidden(Make.Obj("stars")), "badHovers", new GameObject[0],
                "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"), "toAsk", 3);
        }

        /// <summary>
        /// (a ± b) : c = a : c ± b : c with two numbers behind stars; click a star, then type its
        /// number on the keys.
        /// </summary>
        [Scene("cap3game3")]
        private static void StarsDivision()
        {
            Make.Camera();
            Make.CloseButton();
            // The stars start before the game, which fills them in its Start.
            var stars = new DivisionCalcStar[7];
            var signs = new ObjectSequence[5];
            // In reading order: s a star, ? a sign, the rest plain.
            string layout = "(s?s)?s=s?s?s?s";
            for (int i = 0, star = 0, sign = 0; i < layout.Length; i++)
            {
                float x = -7 + i;
                if (layout[i] == 's')
                {
                    GameObject go = Make.Box("star" + star, null, x, 1, 0.9f, 0.9f);
                    stars[star++] = Make.Add<DivisionCalcStar>(go, "starRenderer", go.GetComponent<SpriteRenderer>(),
                        "hover", Make.Sprite("hover", go.transform, 0, -0.17f, 0.3f, 0.5f).gameObject,
                        "numberSequence", Make.Number("number", go.transform));
                }
                else if (layout[i] == '?')
                {
                    signs[sign] = Make.Sequence("sign" + sign++, null, x, 1, "+", "-", ":");
                }
                else
                {
                    Make.Sprite(layout[i].ToString(), null, x, 1, 0.3f, 0.9f);
                }
            }
            Make.Add<StarsDivisionCalcGame>(Make.Obj("StarsDivision"), "lifeHUD", Make.Lives(), "calcStars", stars,
                "signs", signs, "keyNumber", Keys(Make.DigitNames, -4, -2.5f), "eraser", Make.Box("eraser", null, 3, -2.5f),
                "stars", Make.Hidden(Make.Obj("stars")), "_starsFX", Make.CleanedEffect("sparkles"),
                "goodFXClip", Make.Clip("good"), "badFXClip", Make.Clip("bad"), "clickFXClip", Make.Clip("click"), "toAsk", 3);
        }

        /// <summary>
        /// A cyclist has ridden 1/y of the way and the rest is shown; "rest:(y-1)=part" is typed
        /// and checked on the first line, then "part*y=whole" (or "y*part=whole") on the second.
        /// </summary>
        [Scene("cap4game3")]
        private static void GraphicRepresentation()
        {
            Make.Camera();
            Make.CloseButton();
            string[] labels = Make.DigitNames.Concat(new[] { "-", ":", "*", "=" }).ToArray();
            ObjectSequenceNumberDisplay distance = Make.Number("distance");
            GameObject drawing = Make.Obj("drawing");
            Make.Add<SegmentDrawHelper>(drawing, "remainingDistanceNumber", distance,
                "startSegmentTransform", Make.Obj("start", drawing.transform, -6, 3).transform,
                "endSegmentTransform", Make.Obj("end", drawing.transform, 6, 3).transform,
                "verticalLinePrefab", Make.Prefab(Make.Sprite("line", null, 0, 0, 0.05f, 0.6f).transform),
                "bicyclistTransform", Make.Prefab(Make.Sprite("cyclist").transform),
                "segmentSpriteRenderer", Make.Prefab(Make.Sprite("bracket", null, 0, 0, 1, 0.28f)));
            var templates = new CalcTemplate[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject line = Make.Obj("calc" + (i + 1), null, -3, 0.5f - i);
                GameObject hover = Make.Sprite("hover", line.transform, 0, 0, 0.4f, 0.6f).gameObject;
                hover.SetActive(false);
                templates[i] = Make.Add<CalcTemplate>(line, "calcNumbers", Cells("c", line.transform, labels, 8, 0, 0),
                    "hover", hover, "eraser", Make.Box("erase" + (i + 1), line.transform, 4.5f, 0, 0.8f, 0.8f),
                    "checkButton", Make.Box("check" + (i + 1), line.transform, 5.5f, 0, 0.8f, 0.8f));
            }
            Make.Add<GraphicRepresentationCalcGame>(Make.Obj("GraphicRepresentation"), "life", Make.Lives(),
                "segementDrawHelper", drawing.GetComponent<SegmentDrawHelper>(), "remainingDistanceNumber", distance,
                "fractionNumeratorNumber", Make.Digit("numerator", null, -7, 2), "fractionDenominatorNumber", Make.Digit("denominator", null, -7, 1.4f),
                "_calcTemplates", templates, "keyboardNumbers", Keys(labels, -4, -2.5f), "stars", Make.Hidden(Make.Obj("stars")),
                "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"), "clickFX", Make.Clip("click"), "toAsk", 3);
        }

        /// <summary>
        /// Two numbers are given; the first panel takes their sum, the second their difference,
        /// each written as first term, sign, second term, then the result from its units digit.
        /// </summary>
        [Scene("cap0game5")]
        private static void FractionCalc()
        {
            Make.Camera();
            Make.CloseButton();
            string[] labels = Make.DigitNames.Append("+").Append("-").ToArray();
            // The panels start before the game, which opens the first in its Start.
            Fraction[] panels = { Panel("sum", -3, MathOperation.ADDITION, labels), Panel("difference", 3, MathOperation.SUBTRACTION, labels) };
            GameObject game = Make.Obj("FractionCalc");
            Make.Add<FractionCalcGame>(game, "lifeHud", Make.Lives(), "fractions", panels,
                "firstTermNumber", Make.Number("first", Make.Obj("firstRow", null, 0, 3.8f).transform, places: 3),
                "secondTermNumber", Make.Number("second", Make.Obj("secondRow", null, 0, 3.2f).transform, places: 3),
                "calcGenerator", Generator(game, MathOperation.ADDITION, 100, 499, 100, 499), "xPositions", new[] { 0f, 0f, 0f },
                "fractionsPosTransform", panels.Select(p => p.transform).ToArray(), "starsFX", Make.CleanedEffect("sparkles"),
                "keyboard", Keys(labels, -4, -3), "eraser", Make.Box("eraser", null, 3, -3.9f), "finalStars", Make.Hidden(Make.Obj("stars")),
                "goodFXClip", Make.Clip("good"), "badFXClip", Make.Clip("bad"), "clickFXClip", Make.Clip("click"), "toAsk", 3);
        }

        /// <summary>A column sum: cells a0-a2, sign, b0-b2 over r0-r2 (hundreds first), and its check.</summary>
        private static Fraction Panel(string name, float x, MathOperation operation, string[] labels)
        {
            GameObject panel = Make.Obj(name, null, x, 1.5f);
            GameObject hover = Make.Sprite("hover", panel.transform, 0, 0, 0.4f, 0.6f).gameObject;
            hover.SetActive(false);
            Fraction fraction = Make.Add<Fraction>(panel, "firstTermNumbers", Cells("a", panel.transform, labels, 3, -0.4f, 0.6f),
                "sign", Make.Sequence("sign", panel.transform, -1, 0, labels),
                "secondTermNumbers", Cells("b", panel.transform, labels, 3, -0.4f, 0),
                "resultTermNumbers", Cells("r", panel.transform, labels, 3, -0.4f, -0.8f),
                "hover", hover, "checkButton", Make.Box("check", panel.transform, 0, -1.8f, 0.8f, 0.8f));
            fraction.mathOperation = operation;
            return fraction;
        }

        private static SimpleCalcGenerator Generator(GameObject go, MathOperation operation, int min1, int max1, int min2, int max2)
        {
            SimpleCalcGenerator calcs = go.AddComponent<SimpleCalcGenerator>();
            calcs.useAddition = operation == MathOperation.ADDITION;
            calcs.useMultiplication = operation == MathOperation.MULTIPLICATION;
            calcs.firstTermRange = new SimpleCalcGenerator.NumberRange(min1, max1);
            calcs.secondTermRange = new SimpleCalcGenerator.NumberRange(min2, max2);
            return calcs;
        }

        /// <summary>Keys "key" + label in rows of seven, each a sequence showing its own label.</summary>
        private static ObjectSequence[] Keys(string[] labels, float x, float y) =>
            labels.Select((label, i) => Make.Key("key" + label, null, x + i % 7 * 0.9f, y - i / 7 * 0.9f, 0.8f, labels, i)).ToArray();

        /// <summary>A row of cells, each a sequence of the labels, named prefix + its index.</summary>
        private static ObjectSequence[] Cells(string prefix, Transform parent, string[] labels, int count, float x, float y) =>
            Enumerable.Range(0, count).Select(i => Make.Sequence(prefix + i, parent, x + i * 0.4f, y, labels)).ToArray();
    }
}
