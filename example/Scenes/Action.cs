// The action games: bodies move by the stand-in's 2D physics, and the scripts read the pointer
// and the keys themselves. Levels are short, so a game is played through in a few commands.
using EduUtils.Visual;
using UnityEngine;

namespace Mate3.Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The bird sits on the launch arrow; a press launches it, then each press spends a lift
        /// arrow on a jump. Wings add lift arrows, clouds and kites cost lives, the thunder cloud
        /// throws the bird up, the rocket carries it; past endX it glides out and wins.
        /// </summary>
        [Scene("cap6game2")]
        private static void FlyingBird()
        {
            Camera cam = Make.Camera();
            FollowerCam follower = Make.Add<FollowerCam>(cam.gameObject, "followY", false);
            follower.enabled = false;
            Make.CloseButton().transform.SetParent(cam.transform, true);

            GameObject arrow = Make.Sprite("arrow", null, -6, -1).gameObject;
            Make.Obj("aim", arrow.transform, 1, 1);
            GameObject bird = Make.Obj("bird", arrow.transform);
            Make.Sprite("wingsUp", bird.transform);
            Make.Sprite("wingsDown", bird.transform);
            bird.AddComponent<ObjectSequence>();
            bird.AddComponent<PolygonCollider2D>();
            Rigidbody2D body = bird.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            body.mass = 0.05f;
            follower.target = bird.transform;

            Trigger("wing", "aripi", 4, 1.5f);
            Trigger("cloud", "norFulger", 14, -2.5f, 2, 2);
            Trigger("thunder", "norTun", 21, 1, 2, 1);
            GameObject rocket = Trigger("rocket", "racheta", 30, 2, 2, 1);
            GameObject fire = Make.Sprite("fire", rocket.transform, -1.2f, 0, 0.5f, 0.5f).gameObject;
            fire.SetActive(false);
            Make.Add<RocketFly>(rocket, "maxFlyDistance", 16f, "flySpeed", 1.5f, "RocketFire", fire.transform,
                "ExplosionFX", Make.CleanedEffect("explosionEffect", 0.5f));
            Trigger("paper", "paper", 40, 3);
            Trigger("kite", "zmeu", 64, 0, 1, 2);

            GameObject hud = Make.Obj("hud", cam.transform);
            var arrows = new GameObject[5];
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i] = Make.Sprite("liftArrow" + i, hud.transform, -8 + i * 0.6f, 4, 0.5f, 0.5f).gameObject;
                arrows[i].SetActive(i < 2);
            }

            Make.Add<FlyingBirdGame>(Make.Obj("FlyingBirdGame"),
                "lifeHUD", Make.Lives(hud.transform),
                "clickFX", Make.Clip("click"), "collectFX", Make.Clip("collect"), "goodFX", Make.Clip("good"),
                "badFX", Make.Clip("bad"), "bamfFX", Make.Clip("bamf"), "rocketFlyFX", Make.Clip("rocketFly", 2),
                "badEffectPrefab", Make.CleanedEffect("badEffect", 0.5f), "goodEffectPrefab", Make.CleanedEffect("goodEffect", 0.5f), "pickupEffectPrefab", Make.CleanedEffect("pickupEffect", 0.5f),
                "bird", body, "arrow", arrow.transform, "liftArrows", arrows, "followerCam", follower,
                "startX", -6f, "endX", 70f, "mouseLaunchForce", 25f, "moveTime", 0.2f);
        }

        /// <summary>
        /// Two levels, each a prefab with its rocket, fuel display, pads and flag. Holding the
        /// button pulls the rocket toward the pointer and burns fuel; resting upright on a fuel
        /// pad refuels; touching the flag ends the level.
        /// </summary>
        [Scene("cap6game3")]
        private static void RocketRoll()
        {
            Make.Camera();
            Make.CloseButton();
            ParticleSystemCleaner boom = Make.CleanedEffect("boomEffect", 0.5f);
            var ground = ("ground", "ground", 0f, -5.5f, 20f, 1f);
            Transform first = RocketLevel("level1", boom, 100, ground, ("pad", "ground", -6, -4, 2, 0.4f));
            Transform second = RocketLevel("level2", boom, 20, ground, ("pad", "fuel", -7, -4, 2, 0.4f), ("wall", "wall", 1.5f, -3, 1, 4));
            Make.Add<RocketRollGame>(Make.Obj("RocketRollGame"),
                "goodFX", Make.Clip("good"), "badFX", Make.Clip("bad"), "flyFX", Make.Clip("fly", 1),
                "lifeHud", Make.Lives(), "Levels", new[] { first, second });
        }

        /// <summary>
        /// A level prefab: solid blocks (name, tag, x, y, w, h), the rocket standing on the block
        /// "pad", the flag on its own pad on the right.
        /// </summary>
        private static Transform RocketLevel(string name, ParticleSystemCleaner boom, int fuel, params (string, string, float, float, float, float)[] blocks)
        {
            GameObject level = Make.Obj(name);
            foreach (var (block, tag, x, y, w, h) in blocks)
            {
                Make.Box(block, level.transform, x, y, w, h).tag = tag;
            }
            Make.Box("flagPad", level.transform, 6, -4, 2, 0.4f);
            Trigger("flag", "flag", 6, -3.2f).transform.SetParent(level.transform);
            Vector3 start = level.transform.Find("pad").position + new Vector3(0, 0.65f, 0);
            GameObject rocket = Make.Box("rocket", level.transform, start.x, start.y, 0.6f, 0.9f);
            Rigidbody2D body = rocket.AddComponent<Rigidbody2D>();
            body.mass = 0.25f;
            body.gravityScale = 0.1f;
            GameObject danger = Make.Sprite("danger", level.transform, 0, 3).gameObject;
            danger.SetActive(false);
            GameObject flame = Make.Sprite("boost", rocket.transform, 0, -0.6f, 0.4f, 0.4f).gameObject;
            flame.SetActive(false);
            Make.Add<RocketFollowController>(rocket, "lookSpeed", 5f, "acceptedSpeed", 4f,
                "FuelPrecentageNumber", Make.Number("fuel", level.transform, -7, 4, 3), "startFuelIndex", fuel, "decreaseFuelIndex", 10,
                "BoomFX", boom, "DangerSprite", danger.transform, "boost", flame.transform, "decreaseRate", 0.25f,
                "maxDangerDelay", 2f, "rb", body);
            return Make.Prefab(level.transform);
        }

        /// <summary>
        /// The boy runs by himself along the ground to x 590 (Boy's end), from a start near it.
        /// Obstacles on the ground are jumped (Space, UpArrow, W), bees at head height are slid
        /// under (DownArrow, S); houses and clouds are scenery.
        /// </summary>
        [Scene("cap6game4")]
        private static void RunningBoy()
        {
            Camera cam = Make.Camera();
            FollowerCam follower = Make.Add<FollowerCam>(cam.gameObject, "followY", false);
            Make.CloseButton().transform.SetParent(cam.transform, true);
            Make.Box("ground", null, 540, -5, 140, 1.2f).tag = "ground";

            GameObject boy = Make.Sprite("boy", null, 490, -4.4f).gameObject;
            BoxCollider2D box = boy.AddComponent<BoxCollider2D>();
            box.offset = new Vector2(0, 1.7f);
            box.size = new Vector2(1.2f, 3.4f);
            follower.target = boy.transform;
            Boy runner = Make.Add<Boy>(boy, "boyRenderer", boy.GetComponent<SpriteRenderer>(), "boxCollider", box,
                "rb", boy.AddComponent<Rigidbody2D>(), "animator", boy.AddComponent<Animator>(),
                "jumpForce", 7f, "runningSpeed", 5f, "fadeDuration", 0.4f);

            GameObject bee = Make.Sprite("bee").gameObject;
            bee.AddComponent<CircleCollider2D>().isTrigger = true;
            HouseSpawner spawner = Make.Add<HouseSpawner>(Make.Obj("houses"), "houseDefintinions", new[]
            {
                Row(true, 480, 540, Scenery("house", "red", "blue"), Scenery("tower", "grey"), Scenery("tree", "oak", "pine")),
                Row(false, 540, 600, Scenery("cottage", "white", "brown"), null, Scenery("fence", "wood")),
            });
            Make.Add<RunningBoyGame>(Make.Obj("RunningBoyGame"),
                "lifeHud", Make.Lives(cam.transform), "hitFx", Make.Clip("hit"), "goodFx", Make.Clip("good"),
                "starsSFX", Make.CleanedEffect("starsEffect", 0.5f), "hitSFX", Make.CleanedEffect("hitEffect", 0.5f), "boy", runner, "beePrefab", Make.Prefab(bee),
                "cityObstaclePrefab", Obstacles("cityObstacle", "cone", "bin"), "villageObstaclePrfab", Obstacles("villageObstacle", "log", "rock"),
                "cloudPrefab", Scenery("cloud", "small", "big"), "houseSpawner", spawner, "cityMaxX", 540f);
        }

        /// <summary>A row of houses and decorations from x to endX, a few units apart.</summary>
        private static HouseSpawner.HouseTypeDefinition Row(bool city, float x, float endX, ObjectSequence house, ObjectSequence house2, ObjectSequence decor)
        {
            Transform start = Make.Obj(city ? "cityStart" : "villageStart", null, x).transform;
            return new HouseSpawner.HouseTypeDefinition
            {
                houseType1 = house, houseType2 = house2, decorPrefab = decor, starX = x, endX = endX,
                minOffset = 10, maxOffset = 15, startSpawnTransform = start, startDecorTransform = start, isCity = city,
            };
        }

        /// <summary>A prefab showing one of its looks.</summary>
        private static ObjectSequence Scenery(string name, params string[] looks) => Make.Prefab(Make.Sequence(name, null, 0, 0, looks));

        /// <summary>A prefab of ground obstacles, each look a trigger box a unit high.</summary>
        private static ObjectSequence Obstacles(string name, params string[] looks)
        {
            ObjectSequence obstacle = Make.Sequence(name, null, 0, 0);
            foreach (string look in looks)
            {
                Make.Box(look, obstacle.transform, 0, 0.4f).GetComponent<BoxCollider2D>().isTrigger = true;
            }
            return Make.Prefab(obstacle);
        }

        /// <summary>A tagged trigger box that a moving body runs into.</summary>
        private static GameObject Trigger(string name, string tag, float x, float y, float w = 1, float h = 1)
        {
            GameObject go = Make.Box(name, null, x, y, w, h);
            go.tag = tag;
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            return go;
        }
    }
}
