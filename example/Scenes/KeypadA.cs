// The keypad and digit games: a calculation is asked and the answer is taken digit by digit,
// units first, as a written calculation is filled in.
using System.Linq;
using EduUtils.Visual;
using MathUtil;
using UnityEngine;

namespace Mate3.Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// A sum of a digit and a two-digit number, typed units first on the keypad into the
        /// slots (slot0 is the units, on the right), erased a digit at a time, then checked.
        /// </summary>
        [Scene("cap0game2")]
        private static void NorthCalc()
        {
            Make.Camera();
            Make.CloseButton();
            GameObject game = Make.Obj("NorthCalc");
            SimpleCalcGenerator calc = Generator(game, MathOperation.ADDITION, 1, 10, 10, 100);
            GameObject stars = Make.Hidden(Make.Sprite("stars", null, 0, 3.5f, 4, 1).gameObject);
            ObjectSequence[] slots = Enumerable.Range(0, 3).Select(i => Make.Digit("slot" + i, null, 2.4f - i * 0.6f, 0)).ToArray();
            Make.Add<NorthCalcGame>(game, "lifeHud", Make.Lives(), "goodFXClip", Make.Clip("good"),
                "badFXClip", Make.Clip("bad"), "clickFXClip", Make.Clip("click"), "calGenerator", calc,
                "firstNumber", Make.Digit("first", null, -2, 2), "secondNumber", Make.Number("second", null, 0, 2),
                "fractionNumerator", Make.Digit("numerator", null, -6, 2.5f),
                "fractionDenominator", Make.Number("denominator", null, -6, 1.5f),
                "keys", Keys(-3), "resultNumbers", slots,
                "hover", Make.Sprite("hover", null, 0, 0, 0.6f, 0.8f).gameObject, "eraser", Make.Box("eraser", null, 6, -3),
                "checkButton", Make.Box("check", null, 7.5f, -3), "stars", stars, "toAsk", 3);
        }

        /// <summary>A sum of two three-digit numbers, its digits picked units first.</summary>
        [Scene("cap1game2")]
        private static void NorthPole()
        {
            var (game, question) = Written<NorthPoleGameManager>("NorthPole", MathOperation.ADDITION, 4, 1, 8, 1, 9);
            Make.Set(game, "liniuta", Make.Sprite("line", question.transform, 0.6f, 0.5f, 3, 0.1f).transform);
        }

        /// <summary>A difference of two three-digit numbers, its digits picked units first.</summary>
        [Scene("cap1game1")]
        private static void Orange() => Written<OrangeGameManager>("Orange", MathOperation.SUBTRACTION, 3, 5, 9, 1, 4);

        /// <summary>
        /// The two digit games of a written calculation: two three-digit terms drawn digit by
        /// digit (the hundreds of each in its own range), the answer slots under them, units
        /// first, each with its hover (mark, wrong).
        /// </summary>
        private static (T game, AppleQuestion question) Written<T>(string name, MathOperation operation, int places,
            int firstMin, int firstMax, int secondMin, int secondMax) where T : CustomGameScript
        {
            Make.Camera();
            Make.CloseButton();
            GameObject question = Make.Obj("question");
            AppleNumber[] first = Apples("first", question.transform, 2, 3, firstMin, firstMax);
            AppleNumber[] second = Apples("second", question.transform, 1, 3, secondMin, secondMax);
            AppleNumber[] answers = Answers(question.transform, places, 1.2f);
            AppleQuestion q = Make.Add<AppleQuestion>(question, "firstTerm", first, "secondTerm", second,
                "operation", operation, "answers", answers);
            T game = Make.Add<T>(Make.Obj(name), "life", Make.Lives(), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"),
                "questionNumbers", first.Concat(second).ToArray(), "question1", q, "asnwers", answers,
                "buttons", Keys(-3), "hovers", Hovers(answers), "toAsk", 3);
            return (game, q);
        }

        /// <summary>
        /// A digit plus a two-digit number, with as many candies as the digit, and the sum's two
        /// digits picked units first.
        /// </summary>
        [Scene("cap1game3")]
        private static void Candy()
        {
            Make.Camera();
            Make.CloseButton();
            GameObject game = Make.Obj("Candy");
            SimpleCalcGenerator calc = Generator(game, MathOperation.ADDITION, 1, 10, 10, 90);
            GameObject question = Make.Obj("question");
            ObjectSequence first = Make.Digit("first", question.transform, -1.5f, 1.5f);
            ObjectSequenceNumberDisplay second = Make.Number("second", question.transform, 0, 1.5f);
            AppleNumber[] firstTerm = { Make.Add<AppleNumber>(first.gameObject, "number", first) };
            AppleNumber[] answers = Answers(question.transform, 2, 1);
            AppleQuestion q = Make.Add<AppleQuestion>(question, "firstTerm", firstTerm,
                "secondTerm", second.numbers.Select(n => Make.Add<AppleNumber>(n.gameObject, "number", n)).ToArray(),
                "answers", answers);
            GameObject candies = Make.Obj("candies", null, -4, 3.5f);
            GameObject[] candys = Enumerable.Range(0, 9)
                .Select(i => Make.Sprite("candy" + i, candies.transform, i * 0.7f, 0, 0.5f, 0.5f).gameObject).ToArray();
            Make.Add<CandyGameManager>(game, "life", Make.Lives(), "calcGnerator", calc, "goodFX", Make.Clip("good"),
                "badFX", Make.Clip("bad"), "firstNumber", first, "secondNumber", second,
                "thirdNumber", Make.Digit("third", null, -6, 1.5f), "questionNumbers", firstTerm,
                "candys", candys, "question1", q, "asnwers", answers, "buttons", Keys(-3), "hovers", Hovers(answers), "toAsk", 3);
        }

        /// <summary>
        /// Three two-digit numbers on the horses and in the question; the pupil writes them in the
        /// column (rows 0-2, in any order) and their total (row 3): a slot is clicked, then a key.
        /// Row r is slot 2r (tens) and slot 2r+1 (units). The numbers and the total to match are
        /// held hidden. The first number's tens run from 2 to 4; the game keeps each next tens
        /// digit below the one before but not below 1, so the last two often share theirs.
        /// </summary>
        [Scene("cap0game3")]
        private static void Horse()
        {
            Make.Camera();
            Make.CloseButton();
            GameObject key = Make.Obj("key");
            key.SetActive(false);
            AppleNumber[][] terms =
            {
                Apples("term1", key.transform, 0, 2, 2, 4), Apples("term2", key.transform, 1, 2, 1, 9),
                Apples("term3", key.transform, 2, 2, 1, 9)
            };
            AppleNumber[] total = Apples("total", key.transform, 3, 2, 0, 9);
            GameObject question = Make.Obj("question");
            AppleNumber[][] shown = Rows("number", question.transform, 1.5f, 1.5f);
            AppleNumber[][] horses = Rows("horse", question.transform, 3.5f, 2.5f);
            Make.Add<HorseQuestion>(question, "termen1Raspuns", terms[0], "termen2Raspuns", terms[1], "termen3Raspuns", terms[2],
                "termen1Intrebare", shown[0], "termen2Intrebare", shown[1], "termen3Intrebare", shown[2], "termen4Intrebare", total,
                "termen1Figura", horses[0], "termen2Figura", horses[1], "termen3Figura", horses[2]);
            Make.Add<HorseGameManager>(Make.Obj("Horse"), "life", Make.Lives(), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"),
                "checkButton", Make.Box("check", null, 7.5f, -3.5f), "question", question.GetComponent<HorseQuestion>(),
                "termen1Raspuns", terms[0], "termen2Raspuns", terms[1], "termen3Raspuns", terms[2],
                "asnwers", terms.SelectMany(t => t).Concat(total).ToArray(),
                // Each key in a holder of its own (b0 to b9), which the game scales.
                "buttons", Enumerable.Range(0, 10).Select(i => Make.DigitKey(i, Make.Obj("b" + i, null, -4.5f + i, -3.5f).transform, 0, 0, 0.8f)).ToArray(),
                "hovers", Enumerable.Range(0, 8).Select(Slot).ToArray());
        }

        /// <summary>A slot of the column: a box that fades when chosen, its frame (normal, bad), its digit.</summary>
        private static HorseHover Slot(int i)
        {
            GameObject slot = Make.Box("slot" + i, null, 3.5f + i % 2 * 0.7f, 0.8f - i / 2 * 0.8f - (i >= 6 ? 0.3f : 0), 0.6f, 0.7f);
            ObjectSequence digit = Make.Digit("digit", slot.transform);
            digit.gameObject.SetActive(false);
            return Make.Add<HorseHover>(slot, "sequence", Make.Sequence("frame", slot.transform, 0, 0, "normal", "bad"),
                "number", Make.Add<AppleNumber>(digit.gameObject, "number", digit), "hoverRenderer", slot.GetComponent<SpriteRenderer>());
        }

        /// <summary>
        /// A row of digits with their AppleNumbers, the most significant first; the first drawn
        /// from min to max, the others from 0 to 9.
        /// </summary>
        private static AppleNumber[] Apples(string name, Transform parent, float y, int count, int min, int max, float x = 0)
        {
            GameObject row = Make.Obj(name, parent, x, y);
            return Enumerable.Range(0, count).Select(i =>
            {
                ObjectSequence digit = Make.Digit("d" + i, row.transform, i * 0.6f, 0);
                return Make.Add<AppleNumber>(digit.gameObject, "number", digit, "minNumber", i == 0 ? min : 0, "maxNumber", i == 0 ? max : 9);
            }).ToArray();
        }

        /// <summary>Three rows of two digits, side by side.</summary>
        private static AppleNumber[][] Rows(string name, Transform parent, float y, float dx) =>
            Enumerable.Range(0, 3).Select(i => Apples(name + i, parent, y, 2, 0, 9, -6 + i * dx)).ToArray();

        /// <summary>Answer digits, units first from the right, hidden until found.</summary>
        private static AppleNumber[] Answers(Transform parent, int places, float right) =>
            Enumerable.Range(0, places).Select(i =>
            {
                ObjectSequence digit = Make.Digit("answer" + i, parent, right - i * 0.6f, 0);
                return Make.Add<AppleNumber>(digit.gameObject, "number", digit);
            }).ToArray();

        /// <summary>One hover (mark, wrong) over each answer digit.</summary>
        private static ObjectSequence[] Hovers(AppleNumber[] answers) =>
            answers.Select((a, i) => Make.Sequence("hover" + i, null, a.transform.position.x, a.transform.position.y, "mark", "wrong")).ToArray();
    }
}
