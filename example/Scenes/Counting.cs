// The counting and choosing games: count balls, share fruit on a chart, share eggs, find the
// number under a chair, order of operations, true or false, rounding puzzle.
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using Scripts.Games.Cap0.Game4;
using TMPro;
using UnityEngine;

namespace Mate3.Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Three frames fill with balls (a set each, of five balls in a column) dropped from above
        /// the screen; "current" shows which frame blinks; button1 to button5 answer.
        /// </summary>
        [Scene("cap2game2")]
        private static void CountBalls()
        {
            Make.Camera();
            Make.CloseButton();
            const int frames = 3;
            var sets = new BallSet[frames];
            var inside = new BallSet[frames];
            var outside = new BallSet[frames];
            var controllers = new FrameController[frames];
            for (int i = 0; i < frames; i++)
            {
                float x = -4 + 4 * i;
                sets[i] = Make.Set(Make.Set(BallColumn("balls" + i, x, 6, 0.5f), "minBalls", 1), "maxBalls", 5);
                inside[i] = BallColumn("inside" + i, x, -1.2f, 0);
                outside[i] = BallColumn("outside" + i, x, 6, 0);
                SpriteRenderer frame = Make.Sprite("frame" + i, null, x, 0, 1.5f, 3.5f);
                ObjectSequence number = Make.Digit("number", frame.transform, 0, 2.2f);
                // The frame's count is clear until it is answered.
                foreach (SpriteRenderer digit in number.GetComponentsInChildren<SpriteRenderer>(true)) digit.color = new Color(1, 1, 1, 0);
                controllers[i] = Make.Add<FrameController>(frame.gameObject, "ballSet", sets[i], "gameObjectRenderer", frame, "numberSequence", number);
            }

            var buttons = new ButtonCountBallsGame[5];
            for (int n = 1; n <= buttons.Length; n++)
            {
                GameObject button = Make.Box("button" + n, null, -5 + 2 * n, -3.8f);
                ObjectSequence digit = Make.Digit("number", button.transform);
                digit.setCurrentChildIndex(n);
                buttons[n - 1] = Make.Add<ButtonCountBallsGame>(button, "numberSequence", digit);
            }

            Make.Add<CountBallsGameManager>(Make.Obj("CountBalls"),
                "life", Make.Lives(), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"),
                "ballSets", sets, "ballSetsInside", inside, "ballSetsOutside", outside,
                "mainFrame", Make.Sequence("current", null, 0, 3, "frame0", "frame1", "frame2"),
                "frames", controllers, "numberButtons", buttons, "toAsk", 3);
        }

        /// <summary>
        /// Five fruit boxes (box0 to box4: a fruit and its amount; "select" shows the chosen one)
        /// and the pie chart's slices, each named after its share: slice45, slice25, slice14,
        /// slice12, slice4.
        /// </summary>
        [Scene("cap2game4")]
        private static void DataOrganization()
        {
            Make.Camera();
            Make.CloseButton();
            var boxes = new FruitClickableBox[5];
            for (int i = 0; i < boxes.Length; i++)
            {
                GameObject box = Make.Box("box" + i, null, -6, 3 - 1.6f * i, 3, 1.4f);
                boxes[i] = Make.Add<FruitClickableBox>(box, "select", Selection(box.transform, 3.2f, 1.6f),
                    "fruitSequence", Make.Sequence("fruit", box.transform, -0.9f, 0, "apple", "pear", "plum", "cherry", "grape", "banana"),
                    "number", Make.Number("number", box.transform, 0.6f, 0, 4));
            }
            int[] shares = { 45, 25, 14, 12, 4 };
            ChartPart[] parts = shares.Select((share, i) => Make.Add<ChartPart>(
                Make.Box("slice" + share, null, 2 + 2.2f * (i % 3), 1.5f - 2.5f * (i / 3), 2, 2), "percentage", share)).ToArray();

            Make.Add<DataOrganizationGame>(Make.Obj("DataOrganization"),
                "stars", Make.Hidden(Make.Obj("stars")), "lifeHud", Make.Lives(), "hitFx", Make.Clip("hit"), "goodFx", Make.Clip("good"),
                "starsFX", Make.CleanedEffect("starsFX"), "chartParts", parts, "clickableBoxes", boxes, "toAsk", 3);
        }

        /// <summary>
        /// Two rows of ten eggs, egg0 to egg19, each shown only when laid; hoverN shows that eggN
        /// is chosen. The label names the share to choose: half, third, quarter or fifth.
        /// </summary>
        [Scene("cap2game3")]
        private static void Eggs()
        {
            Make.Camera();
            Make.CloseButton();
            var rows = new EggRow[2];
            var eggs = new EggGrass[20];
            for (int r = 0; r < rows.Length; r++)
            {
                GameObject row = Make.Obj("row" + r, null, -5.4f, 0.5f - 2 * r);
                for (int i = 0; i < 10; i++)
                {
                    int n = r * 10 + i;
                    GameObject hover = Make.Sprite("hover" + n, row.transform, i * 1.2f, 0, 1.1f, 1.5f).gameObject;
                    ObjectSequence egg = Make.Sequence("egg" + n, row.transform, i * 1.2f, 0, "whole", "good", "bad");
                    egg.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.4f);
                    eggs[n] = Make.Add<EggGrass>(egg.gameObject, "egg", egg, "eggHover", hover,
                        "goodIndexes", new[] { 1 }, "badIndexes", new[] { 2 });
                }
                rows[r] = Make.Add<EggRow>(row, "eggsGrass", eggs.Skip(r * 10).Take(10).ToArray());
            }

            ObjectSequence label = Make.Sequence("label", null, 0, 3.5f, "half", "third", "quarter", "fifth");
            for (int i = 0; i < 4; i++) label.children[i].AddComponent<EggLabel>().number = i + 2;
            Make.Add<EggGameManager>(Make.Obj("Eggs"),
                "life", Make.Lives(), "clickFX", Make.Clip("click"), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"),
                "starSpawnPos", Make.Obj("starSpot", null, 0, 2).transform, "label", label, "eggsGrass", eggs, "eggsRow", rows,
                "checkButton", Make.Box("check", null, 6, -3.5f, 1.5f, 1), "starFX", Make.Effect("starsFX"), "toAsk", 4);
        }

        /// <summary>
        /// One of two layouts, each a row of terms, signs and brackets: a + b = B + A, and
        /// c x (a +/- b) = C x A +/- C x B. A capital may hide behind a chair (chair1, chair2, ...
        /// in order); key1 to key9 are the keys.
        /// </summary>
        [Scene("cap2game1")]
        private static void Chairs()
        {
            Make.Camera();
            Make.CloseButton();
            GameObject types = Make.Obj("question", null, 0, 1);
            ChairLayout("swap", types.transform, "a s b = B s A", 1);
            ChairLayout("distribute", types.transform, "c x ( a s b ) = C x A s C x B", 0);
            var keys = new ChairButtonController[9];
            for (int n = 1; n <= keys.Length; n++)
            {
                GameObject key = Make.Box("key" + n, null, -6 + 1.5f * (n - 1), -3);
                ObjectSequence digit = Make.Digit("number", key.transform);
                digit.setCurrentChildIndex(n);
                keys[n - 1] = Make.Add<ChairButtonController>(key, "number", digit, "button", true);
            }

            Make.Add<ChairCalculationGameManager>(Make.Obj("Chairs"),
                "life", Make.Lives(), "clickFX", Make.Clip("click"), "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"),
                "starSpawnPos", Make.Obj("starSpot", null, 0, 2).transform, "starsFX", Make.Effect("starsFX"),
                "buttons", keys.Concat(types.GetComponentsInChildren<ChairButtonController>(true)).ToArray(),
                "questionType", types.AddComponent<ObjectSequence>(), "toAsk", 3);
        }

        /// <summary>
        /// A question layout from its tokens: a, b, c show the first, second and third term (1 to
        /// 9), s the sign (minus, plus; from signMin), a capital a term that a chair may hide,
        /// anything else a plain sprite of that name.
        /// </summary>
        private static void ChairLayout(string name, Transform parent, string tokens, int signMin)
        {
            Transform layout = Make.Obj(name, parent).transform;
            string[] all = tokens.Split(' ');
            var terms = "abc".ToDictionary(t => t, t => new List<ChairSign>());
            var signs = new List<ChairSign>();
            var hidden = new List<ChairSign>();
            for (int i = 0; i < all.Length; i++)
            {
                float x = (i - (all.Length - 1) / 2f) * 0.9f;
                char token = all[i][0];
                if (token == 's')
                {
                    ObjectSequence sign = Make.Sequence("sign", layout, x, 0, "minus", "plus");
                    signs.Add(Make.Add<ChairSign>(sign.gameObject, "sign", sign, "minRange", signMin, "maxRange", 1));
                }
                else if (char.IsLetter(token) && token != 'x')
                {
                    ObjectSequence digit = Make.Digit("term", layout, x, 0);
                    ChairSign term = Make.Add<ChairSign>(digit.gameObject, "sign", digit, "minRange", 1, "maxRange", 9);
                    terms[char.ToLower(token)].Add(term);
                    if (char.IsUpper(token))
                    {
                        GameObject chair = Make.Box("chair" + (hidden.Count + 1), layout, x, 0, 0.8f, 1.2f);
                        ObjectSequence number = Make.Digit("number", chair.transform);
                        term.chair = Make.Add<ChairSign>(chair, "sign", number);
                        Make.Add<ChairButtonController>(chair, "number", number, "chair", true);
                        terms[char.ToLower(token)].Add(term.chair);
                        hidden.Add(term);
                    }
                }
                else
                {
                    Make.Sprite(all[i], layout, x, 0, 0.6f, 0.6f);
                }
            }
            Make.Add<ChairQuestionType>(layout.gameObject, "terms1", terms['a'].ToArray(), "terms2", terms['b'].ToArray(),
                "termsMultipli", terms['c'].ToArray(), "signs", signs.ToArray(), "signWithChairs", hidden.ToArray(), "numberChair", 2);
        }

        /// <summary>
        /// Two equations (equation1, equation2), each with its box below (box1, box2), and five
        /// apples with a number each (apple1 to apple5); "select" marks the chosen ones.
        /// </summary>
        [Scene("cap0game4")]
        private static void EquationOrder()
        {
            Make.Camera();
            Make.CloseButton();
            var texts = new TextMeshPro[2];
            var boxes = new ClickableBox[2];
            for (int i = 0; i < 2; i++)
            {
                texts[i] = Make.Obj("equation" + (i + 1), null, -4 + 8 * i, 3.5f).AddComponent<TextMeshPro>();
                GameObject box = Make.Box("box" + (i + 1), null, -4 + 8 * i, 0.5f, 3, 2);
                boxes[i] = Make.Add<ClickableBox>(box, "overlay", Selection(box.transform, 3.2f, 2.2f),
                    "apple", Make.Hidden(Make.Sprite("apple", box.transform, 0, 0.5f).gameObject));
            }
            var apples = new ClickableApple[5];
            for (int i = 0; i < apples.Length; i++)
            {
                GameObject apple = Make.Box("apple" + (i + 1), null, -6 + 3 * i, -3, 1.2f, 1.2f);
                apples[i] = Make.Add<ClickableApple>(apple, "overlay", Selection(apple.transform, 1.4f, 1.4f),
                    "number", Make.Number("number", apple.transform));
            }
            Make.Add<EquationOrderCalcGame>(Make.Obj("EquationOrder"),
                "lifeHud", Make.Lives(), "goodFXClip", Make.Clip("good"), "badFXClip", Make.Clip("bad"), "clickFXClip", Make.Clip("click"),
                "stars", Make.Hidden(Make.Obj("stars")), "boxes", boxes, "apples", apples,
                "firstEquationText", texts[0], "secondEquationText", texts[1], "toAsk", 3);
        }

        /// <summary>
        /// A sentence at a time (its name ends in A when it is true, F when false, as the game
        /// reads it), and the buttons "true" and "false".
        /// </summary>
        [Scene("cap1game4")]
        private static void GreenWeek()
        {
            Make.Camera();
            Make.CloseButton();
            string[] said =
            {
                "A class plants 4 rows of 6 trees: 24 trees.", "A",
                "3 groups share 12 bags of litter: 5 bags each.", "F",
                "250 and 150 bottles collected make 400 bottles.", "A",
                "3 trees a day for a week make 18 trees.", "F",
                "35 of 100 leaves blow away: 75 are left.", "F",
                "8 pupils bring 5 kg of paper each: 40 kg.", "A",
                "Half of 60 saplings is 30 saplings.", "A",
                "9 boxes of 4 flower pots hold 32 pots.", "F",
            };
            GameObject sentences = Make.Obj("sentence", null, 0, 2);
            for (int i = 0; i < said.Length; i += 2)
            {
                GameObject sentence = Make.Obj($"s{i / 2 + 1}{said[i + 1]}", sentences.transform);
                Make.Obj("text", sentence.transform).AddComponent<TextMeshPro>().text = said[i];
            }
            Make.Add<GreenWeekQuestionsGame>(Make.Obj("GreenWeek"),
                "stars", Make.Hidden(Make.Obj("stars")), "lifeHud", Make.Lives(), "hitFx", Make.Clip("hit"), "goodFx", Make.Clip("good"),
                "sentences", sentences.AddComponent<ObjectSequence>(), "trueButton", Make.Box("true", null, -2, -2, 2, 1),
                "falseButton", Make.Box("false", null, 2, -2, 2, 1), "toAsk", 5);
        }

        /// <summary>
        /// Two puzzles, "hundreds" of four pieces and "tens" of nine: the blinking piece shows its
        /// number on its label; answer1 to answer3 show numbers to round.
        /// </summary>
        [Scene("cap0game1")]
        private static void RoundingPuzzle()
        {
            Make.Camera();
            Make.CloseButton();
            string[] shapes = { "tl", "t", "tr", "l", "c", "r", "bl", "b", "br" };
            GameObject hundreds = Puzzle("hundreds", "tl", "tr", "bl", "br"), tens = Puzzle("tens", shapes);
            tens.SetActive(false);
            var answers = new ClickableAnswerNumber[3];
            for (int i = 0; i < answers.Length; i++)
            {
                GameObject answer = Make.Box("answer" + (i + 1), null, 4, 2.5f - 2.5f * i, 2, 2);
                answers[i] = Make.Add<ClickableAnswerNumber>(answer, "shape", Make.Sprite("shape", answer.transform, 0, 0, 2, 2),
                    "numberDisplay", Make.Number("number", answer.transform, 0, 0, 4));
            }
            Make.Add<RoundingPuzzleGame>(Make.Obj("RoundingPuzzle"),
                "lifeHud", Make.Lives(), "goodFXClip", Make.Clip("good"), "badFXClip", Make.Clip("bad"),
                "puzzleImages", new[] { "picture0", "picture1" }.Select(n => Make.Sprite(n, null, -3, 0, 6, 6).gameObject).ToArray(),
                "starsTransform", Make.Hidden(Make.Obj("stars")), "levels", new[] { hundreds, tens },
                "sprites", shapes.Select(n => Make.Blank(2, 2, n)).ToArray(),
                "puzzleShapesColors", Enumerable.Range(0, 9).Select(i => new Color(1 - i / 9f, i / 9f, 0.5f)).ToArray(),
                "starsFX", Make.CleanedEffect("starsFX"), "answers", answers);
        }

        /// <summary>A square puzzle of pieces piece0, piece1, ..., each of its shape, with a label for its number.</summary>
        private static GameObject Puzzle(string name, params string[] shapes)
        {
            GameObject puzzle = Make.Obj(name);
            int side = (int)Mathf.Sqrt(shapes.Length);
            float size = 6f / side;
            for (int i = 0; i < shapes.Length; i++)
            {
                GameObject piece = Make.Obj("piece" + i, puzzle.transform, -3 + (i % side - (side - 1) / 2f) * size, ((side - 1) / 2f - i / side) * size);
                GameObject label = Make.Sprite("label", Make.Obj(shapes[i], piece.transform).transform, 0, 0, size * 0.8f, size * 0.5f).gameObject;
                piece.AddComponent<ObjectSequence>();
                Make.Add<RoundPuzzlePiece>(piece, "textContainer", label, "number", Make.Number("number", label.transform, 0, 0, 4));
            }
            return puzzle;
        }

        /// <summary>A hidden "select" sprite over its parent, shown while the parent is chosen.</summary>
        private static GameObject Selection(Transform parent, float w, float h) => Make.Hidden(Make.Sprite("select", parent, 0, 0, w, h).gameObject);

        /// <summary>
        /// A set of five balls in a column from (x, y) upwards, of that size; at size 0, hidden
        /// markers of where balls start or land.
        /// </summary>
        private static BallSet BallColumn(string name, float x, float y, float size)
        {
            Transform set = Make.Obj(name).transform;
            set.gameObject.SetActive(size > 0);
            return Make.Add<BallSet>(set.gameObject, "balls", Enumerable.Range(0, 5).Select(j => size > 0
                ? Make.Sprite("ball" + j, set, x, y + j * 0.6f, size, size).transform
                : Make.Obj("at" + j, set, x, y + j * 0.6f).transform).ToArray());
        }
    }
}
