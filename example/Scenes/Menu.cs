// The scenes around the games: the chapter map, the intro and the outro.
using System.Linq;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Visual;
using UnityEngine;

namespace Mate3.Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Chapters are numbered 0 to 7, giving the holders cap0 to cap7.
        /// </summary>
        public const int Chapters = 8;

        /// <summary>
        /// One chapter holder a chapter, hidden until the map opens it: a lesson element, then one
        /// element a game scene of that chapter, in a row.
        /// </summary>
        [Scene("Interface_Capitol")]
        private static void ChapterMap()
        {
            Make.Camera();
            var map = Make.Obj("ChapterMap");
            var chapters = new GameObject[Chapters];
            for (int n = 0; n < Chapters; n++)
            {
                GameObject chapter = Make.Obj("cap" + n, map.transform);
                // Each holder starts inactive and is handed, with the rest, to Mate3CapInterface
                // as capitols.
                chapter.SetActive(false);
                Element(chapter.transform, $"cap{n}lesson1", -7, CapElementType.LESSON, 1);
                // Games is filtered by the prefix in its own order; the i-th match goes at x =
                // -4.5 + 2.8 i with id i + 1, so a second game lands at -1.7 with id 2, right of
                // the lesson at -7.
                var games = Games.Where(g => g.StartsWith($"cap{n}game")).ToList();
                for (int i = 0; i < games.Count; i++)
                {
                    Element(chapter.transform, games[i], -4.5f + i * 2.8f, CapElementType.GAME, i + 1);
                }
                chapters[n] = chapter;
            }

            GameObject indicator = Make.Obj("indicator");
            Make.Add<Indicator>(indicator, "gameMark", Make.Sprite("gameMark", indicator.transform).gameObject,
                "lessonMark", Make.Sprite("lessonMark", indicator.transform).gameObject);
            Make.Add<Mate3CapInterface>(map,
                "backButton", Make.Box("back", null, -8, 4),
                "playButton", Make.Box("play", null, 8, -4),
                "indicator", indicator.GetComponent<Indicator>(),
                "capitols", chapters,
                "capitolInterfaceSounds", Make.Clips("chapterVoice"));
        }

        private static void Element(Transform chapter, string name, float x, CapElementType type, int id)
        {
            // A 2.7 square sprite whose circle collider has half that size as its radius, with the
            // circle's centre raised by 1.35 in local units.
            GameObject go = Make.Sprite(name, chapter, x, 0, 2.7f, 2.7f).gameObject;
            CircleCollider2D c = go.AddComponent<CircleCollider2D>();
            c.offset = new Vector2(0, 1.35f);
            c.radius = 1.35f;
            Element e = go.AddComponent<Element>();
            e.type = type;
            e.ElementID = id;
        }

        [Scene("Intro")]
        private static void Intro()
        {
            Make.Camera();
            GameObject intro = Make.Obj("Intro");
            SpriteRenderer slide = Make.Sprite("slide", null, 0, 0, 16, 9);
            GameObject left = Make.Box("left", null, -8, 0), right = Make.Box("right", null, 8, 0);
            // The left and right boxes and the slide renderer are shared by Intro and
            // IntroSlideshow on the same object.
            Make.Add<Intro>(intro, "introRenderer", slide, "continueButton", Make.Box("continue", null, 7, -4),
                "leftButton", left, "rightButton", right);
            Make.Add<IntroSlideshow>(intro, "leftArrow", left, "rightArrow", right, "slideRenderer", slide);
        }

        [Scene("Outro")]
        private static void Outro()
        {
            Make.Camera();
            // The result sequence holds lost then won, and the voice clips follow the same order.
            Make.Add<OutroScreen>(Make.Obj("Outro"),
                "resultScreen", Make.Sequence("result", null, 0, 0, "lost", "won"),
                "clips", Make.Clips("lostVoice", "wonVoice"));
        }
    }
}
