// The two bus games: the arithmetic bus (cap3game1) and the driving game (cap6game1).
using System.Linq;
using EduUtils.Visual;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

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
            // The body is 6 by 2.5 at the origin, and the terms, sign, equals and answer digits
            // below are its children, so they travel with it; read left to right at x -2, -1, 0,
            // 1, then 1.6 and 2, they spell the sum with its two-digit answer.
            GameObject bus = Make.Sprite("bus", null, 0, 0, 6, 2.5f).gameObject;
            GameObject blinker = Make.Sprite("blinker", bus.transform, 1.8f, 0, 0.1f, 0.6f).gameObject;
            // The blinker starts hidden and is only handed on to BusController below, so nothing
            // in this scene turns it on.
            blinker.SetActive(false);
            // The first term gets three places and the second the default; the sign is a sequence
            // whose two children are x and : in that order.
            var calc = new BusController.BusCalc
            {
                firstTerm = Make.Number("first", bus.transform, -2, places: 3),
                sign = Make.Sequence("sign", bus.transform, -1, 0, "x", ":"),
                secondTerm = Make.Number("second", bus.transform, 0),
                resultTerms = new[] { Make.Digit("answer0", bus.transform, 1.6f), Make.Digit("answer1", bus.transform, 2f) },
            };
            Make.Sprite("equals", bus.transform, 1, 0, 0.4f, 0.4f);
            // The targets are the bus's own resting point at x 0, an exit 15 to the right and an
            // entry 15 to the left, in that order; the wheels sit at x plus and minus 2, y -1.3,
            // just under the body's lower edge at -1.25.
            Make.Add<BusController>(bus, "targets", new[] { bus.transform, Make.Obj("exit", null, 15).transform, Make.Obj("entry", null, -15).transform },
                "wheels", new[] { Make.Sprite("wheel0", bus.transform, -2, -1.3f).transform, Make.Sprite("wheel1", bus.transform, 2, -1.3f).transform },
                "blinker", blinker, "calcNumbers", calc, "moveDuration", 1f);

            GameObject game = Make.Obj("game");
            // The stars are made hidden at y 2, above the bus's top edge at 1.25, and reach the
            // game only as starsFX.
            GameObject stars = Make.Hidden(Make.Sprite("stars", null, 0, 2, 4, 1).gameObject);
            // CustomGameScript is added while the arguments are evaluated, so it exists before
            // BusCalcGame is added beside it. The ten digit keys run along y -4 at x = -8 + 1.1 i,
            // so key 0 is at -8 and key 9 at 1.9, which leaves room for erase at 3.5 and check at
            // 5.
            Make.Add<BusCalcGame>(game, "customGameScript", game.AddComponent<CustomGameScript>(), "lifeHud", Make.Lives(),
                "goodFXClip", Make.Clip("good"), "badFXClip", Make.Clip("bad"), "clickFXClip", Make.Clip("click"),
                "starsFX", stars, "busController", bus.GetComponent<BusController>(), "toAsk", 5,
                "numbers", Enumerable.Range(0, 10).Select(i => Make.DigitKey(i, null, -8 + i * 1.1f, -4)).ToArray(),
                "removeButton", Make.Box("erase", null, 3.5f, -4), "checkButton", Make.Box("check", null, 5, -4));
        }

        /// <summary>
        /// A square loop of road (x and y from -6 to 6) driven anticlockwise: the school, stop1, a
        /// corner crossing, stop2, a corner, a crosswalk with its light, two more corners, back to
        /// the school. At each corner the bus waits for its one arrow (a left turn) to be clicked.
        /// The camera follows the bus and carries the counts, the happiness bar and face, the GPS
        /// button and its list of stops.
        /// </summary>
        [Scene("cap6game1")]
        private static void BusDriving()
        {
            Camera cam = Make.Camera();
            GameObject map = Make.Obj("map");
            // Bottom and top strips are 13.5 wide at y -6 and 6, and right and left strips are
            // 13.5 tall at x 6 and -6; 13.5 is the 12 between corners plus the 1.5 road width, so
            // each strip runs over both corner squares and the loop has no gaps.
            foreach (var (x, y, w, h) in new[] { (0f, -6f, 13.5f, 1.5f), (6f, 0f, 1.5f, 13.5f), (0f, 6f, 13.5f, 1.5f), (-6f, 0f, 1.5f, 13.5f) })
            {
                // The road pieces keep the default tag, so they differ from the school, stations
                // and crosswalk only by carrying MapElement.
                Trigger(Make.Box("road", map.transform, x, y, w, h), "Untagged").AddComponent<MapElement>();
            }
            // The school sits on the bottom road at x -3, between the bus's start at -4.5 and
            // stop1 at 2.
            GameObject school = Trigger(Make.Box("school", map.transform, -3, -6, 1.5f, 1.5f), "school");
            // stop1 lies on the bottom road unturned, and stop2 lies on the right road turned 90
            // degrees, so each box lies across its road.
            BusStop[] stops = { Stop(map.transform, "stop1", 2, -6, 0), Stop(map.transform, "stop2", 6, 0, 90) };
            GameObject arrow = Make.Prefab(Make.Box("arrow", null, 0, 0, 0.6f, 0.6f));
            // Sorting order 1 draws the arrow over any sprite of a lower order in the same sorting
            // layer.
            arrow.GetComponent<SpriteRenderer>().sortingOrder = 1;
            // Each hit side is where an anticlockwise bus enters that corner: heading right along
            // the bottom it enters cornerSE from its left, heading up it enters cornerNE from the
            // bottom, heading left cornerNW from the right, and heading down cornerSW from the
            // top. Each corner gets one handler, with only canGoLeft set.
            foreach (var (name, x, y, side) in new[] { ("cornerSE", 6f, -6f, HitSide.Left), ("cornerNE", 6f, 6f, HitSide.Bottom), ("cornerNW", -6f, 6f, HitSide.Right), ("cornerSW", -6f, -6f, HitSide.Top) })
            {
                Make.Add<IntersectionController>(Trigger(Make.Box(name, map.transform, x, y, 1.5f, 1.5f), "Untagged"), "arrowPrefab", arrow,
                    "intersectionHandler", new[] { new IntersectionController.IntersectionHandler { hitSide = side, canGoLeft = true } });
            }
            // The lamp stands at y 7.2, just outside the top road, whose outer edge is at 6.75;
            // its children are red, yellow and green in that order, and the light is given 4, 1
            // and 4 seconds for them.
            ObjectSequence lamp = Make.Sequence("lamp", map.transform, 0, 7.2f, "red", "yellow", "green");
            var light = Make.Add<TrafficLight>(lamp.gameObject, "lightSequence", lamp, "redDuration", 4f, "yellowDuration", 1f, "greenDuration", 4f);
            // A narrow 0.6 strip across the top road at x 0, tied to that one light.
            Make.Add<Crosswalk>(Trigger(Make.Box("crosswalk", map.transform, 0, 6, 0.6f, 1.5f), "trafficLight"), "trafficLights", new[] { light });

            // The bus starts on the bottom road at x -4.5, so driving right it reaches the school
            // at -3 first, then stop1 at 2.
            GameObject busObject = Make.Box("bus", null, -4.5f, -6, 1.2f, 0.6f);
            busObject.tag = "bus";
            // Unity sends 2D trigger messages only when one of the pair has a Rigidbody2D; being
            // kinematic keeps physics from pushing the bus, so only its scripts move it.
            busObject.AddComponent<Rigidbody2D>().isKinematic = true;
            Transform seats = Make.Obj("seats", busObject.transform).transform;
            // Fourteen seats in two rows of seven, at x = -0.5 + 0.16 (i mod 7), with y 0.15 for
            // the first seven and -0.15 for the rest; seat 8, for example, is at (-0.34, -0.15).
            Bus bus = Make.Add<Bus>(busObject, "moveSpeed", 4f, "decelerationRate", 40f,
                "seats", Enumerable.Range(0, 14).Select(i => Make.Sprite("seat" + i, seats, -0.5f + i % 7 * 0.16f, i < 7 ? 0.15f : -0.15f, 0.1f, 0.1f)).ToArray());
            cam.gameObject.AddComponent<FollowerCam>().target = busObject.transform;

            // What the player sees on the screen rides with the camera, in front of the map.
            Transform hud = Make.Obj("hud", cam.transform).transform;
            hud.localPosition = new Vector3(0, 0, 9);
            // SetParent with worldPositionStays false keeps the button's local position, so it
            // holds its place relative to the hud and camera rather than its old world spot.
            Make.CloseButton().transform.SetParent(hud, false);
            GameObject ui = Make.Obj("ui", hud), gps = Make.Obj("gps", hud), list = Make.Obj("gpsList", gps.transform);
            // Entries begin at local (-2, 2) under the list, and Column lays out whatever is
            // parented here.
            Transform entries = Make.Obj("entries", list.transform, -2, 2).transform;
            entries.gameObject.AddComponent<Column>();
            // UIManager is made before the GPS panel, which needs the ui object, so its gpsPanel
            // is filled in afterwards by Make.Set.
            UIManager uiManager = Make.Add<UIManager>(ui, "gpsButton", Make.Box("gpsButton", ui.transform, -8, 4.3f),
                "happinessBar", Bar("happiness", ui.transform, -5.5f, 4.3f), "faceSequence", Make.Sequence("face", ui.transform, -3.5f, 4.3f, "happy", "sad"),
                "deliveredChildsNumber", Make.Number("delivered", ui.transform, 3, 4.3f), "toDeliverChildsNumber", Make.Number("toDeliver", ui.transform, 5, 4.3f));
            GameObject stationArrow = Make.Sprite("stationArrow").gameObject, schoolArrow = Make.Sprite("schoolArrow").gameObject;
            // The station arrow gets both stops and the camera, while the school arrow gets only
            // the school.
            Make.Add<StationIndicator>(stationArrow, "stations", stops.Select(s => s.transform).ToArray(), "indicator", stationArrow.GetComponent<SpriteRenderer>(), "mainCamera", cam);
            Make.Add<SchoolIndicator>(schoolArrow, "schoolTransform", school.transform, "indicatorRenderer", schoolArrow.GetComponent<SpriteRenderer>());

            // The entry is built once, with its name, waiting count, bar and go button side by
            // side at x 0, 2, 4 and 6, and only its GPSEntry is passed to Make.Prefab as the
            // panel's entryPrefab.
            GameObject entry = Make.Obj("entry");
            Make.Add<GPSEntry>(entry, "stationNameText", Make.Obj("name", entry.transform).AddComponent<TextMeshPro>(),
                "awaitingChildText", Make.Obj("waiting", entry.transform, 2).AddComponent<TextMeshPro>(),
                "bar", Make.Obj("bar", entry.transform, 4).AddComponent<Slider>(),
                "locationButton", Make.Box("go", entry.transform, 6, 0, 0.8f, 0.8f).AddComponent<Button>());
            // The panel gets the same stops as the station arrow and both arrows as its
            // indicators; its close button sits at the list's top right.
            Make.Set(uiManager, "gpsPanel", Make.Add<GPSPanel>(gps, "indicators", new[] { stationArrow, schoolArrow }, "uiManager", ui, "bus", bus,
                "root", list, "entryPrefab", Make.Prefab(entry.GetComponent<GPSEntry>()), "entryParent", entries,
                "closeButton", Make.Box("gpsClose", list.transform, 6, 3).AddComponent<Button>(), "stations", stops));

            // The manager is told to deliver 10 children, while each stop is given 5 to 9 waiting.
            Make.Add<BusGameManager>(Make.Obj("game"), "goodFXClip", Make.Clip("good"), "badFXClip", Make.Clip("bad"),
                "bus", bus, "uiManager", uiManager, "childsToDeliver", 10);
        }

        private static GameObject Trigger(GameObject go, string tag)
        {
            // Tags the object and turns its existing Collider2D into a trigger; the object must
            // already have one, since otherwise GetComponent gives null and the assignment throws.
            go.tag = tag;
            go.GetComponent<Collider2D>().isTrigger = true;
            return go;
        }

        /// <summary>A stop turned by the angle of its road: its waiting count and its timer bar.</summary>
        private static BusStop Stop(Transform map, string name, float x, float y, float angle)
        {
            GameObject stop = Trigger(Make.Box(name, map, x, y, 1, 1.5f), "station");
            // The rotation turns the children too: for stop2, at 90 degrees, local up points to
            // world minus x, so its count and bar sit inside the loop rather than beyond the road.
            stop.transform.rotation = Quaternion.Euler(0, 0, angle);
            // Waiting children are set at start, and the count sits at local y 1.2 with the timer
            // bar above it at 1.8.
            return Make.Add<BusStop>(stop, "minChildrens", 5, "maxChildrens", 9, "waitTime", 15f, "setWaitingChildsOnStart", true,
                "waitingChildNumber", Make.Digit("waiting", stop.transform, 0, 1.2f), "bar", Bar("timer", stop.transform, 0, 1.8f));
        }

        private static ScalingBar Bar(string name, Transform parent, float x, float y)
        {
            GameObject bar = Make.Obj(name, parent, x, y);
            ScalingBar scaling = bar.AddComponent<ScalingBar>();
            // The fill is a 1.5 by 0.3 sprite under an empty parent, and ScalingBar is given the
            // fill's transform, not a renderer.
            scaling.fill = Make.Sprite("fill", bar.transform, 0, 0, 1.5f, 0.3f).transform;
            return scaling;
        }

        /// <summary>Stacks its children downwards, as a vertical layout group would.</summary>
        private sealed class Column : MonoBehaviour
        {
            private void LateUpdate()
            {
                // Every frame, child i is placed at local (0, -1.2 i), so the third entry (i = 2)
                // lands at y -2.4. Any x or z a child had is overwritten, and inactive children
                // still take a slot, which leaves gaps.
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).localPosition = new Vector3(0, -i * 1.2f, 0);
                }
            }
        }
    }
}
