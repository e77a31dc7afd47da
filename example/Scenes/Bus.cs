// The two bus games: the arithmetic bus (cap3game1) and the driving game (cap6game1).
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

namespace Mate3.Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// A bus drives in from the left with "a x b" or "a : b"; keys 0-9 type the answer into
        /// its two slots, erase clears them, check checks; the bus leaves to the right.
        /// </summary>
        [Scene("cap3game1")]
        private static void BusCalc()
        {
            Make.Camera();
            Make.CloseButton();
            GameObject bus = Make.Sprite("bus", null, 0, 0, 6, 2.5f).gameObject;
            GameObject blinker = Make.Sprite("blinker", bus.transform, 1.8f, 0, 0.1f, 0.6f).gameObject;
            blinker.SetActive(false);
            var calc = new BusController.BusCalc
            {
                firstTerm = Make.Number("first", bus.transform, -2, places: 3),
                sign = Make.Sequence("sign", bus.transform, -1, 0, "x", ":"),
                secondTerm = Make.Number("second", bus.transform, 0),
                resultTerms = new[] { Make.Digit("answer0", bus.transform, 1.6f), Make.Digit("answer1", bus.transform, 2f) },
            };
            Make.Sprite("equals", bus.transform, 1, 0, 0.4f, 0.4f);
            Make.Add<BusController>(bus, "targets", new[] { bus.transform, Make.Obj("exit", null, 15).transform, Make.Obj("entry", null, -15).transform },
                "wheels", new[] { Make.Sprite("wheel0", bus.transform, -2, -1.3f).transform, Make.Sprite("wheel1", bus.transform, 2, -1.3f).transform },
                "blinker", blinker, "calcNumbers", calc, "moveDuration", 1f);

            GameObject game = Make.Obj("game");
            GameObject stars = Make.Sprite("stars", null, 0, 2, 4, 1).gameObject;
            stars.SetActive(false);
            Make.Add<BusCalcGame>(game, "customGameScript", game.AddComponent<CustomGameScript>(), "lifeHud", Make.Lives(),
                "goodFXClip", Make.Clip("good"), "badFXClip", Make.Clip("bad"), "clickFXClip", Make.Clip("click"),
                "starsFX", stars, "busController", bus.GetComponent<BusController>(), "toAsk", 5,
                "numbers", Enumerable.Range(0, 10).Select(Key).ToArray(),
                "removeButton", Make.Box("erase", null, 3.5f, -4), "checkButton", Make.Box("check", null, 5, -4));
        }

        /// <summary>A digit key: a sequence that the game sets to show its own digit.</summary>
        private static ObjectSequence Key(int digit)
        {
            ObjectSequence key = Make.Digit("key" + digit, null, -8 + digit * 1.1f, -4);
            key.gameObject.AddComponent<BoxCollider2D>();
            return key;
        }
    }
}
