// Each scene of the game, built in code as the Unity scene would hold it. A builder is a static
// method marked [Scene] under its scene name; games are named cap<N>game<M>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Mate3.Example
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SceneAttribute : Attribute
    {
        public SceneAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static partial class Scenes
    {
        private static List<(SceneAttribute scene, MethodInfo builder)> all;

        public static IEnumerable<SceneAttribute> All
        {
            get
            {
                all ??= typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Select(m => (m.GetCustomAttribute<SceneAttribute>(), m))
                    .Where(s => s.Item1 != null)
                    .OrderBy(s => s.Item1.Name)
                    .ToList();
                return all.Select(s => s.scene);
            }
        }

        /// <summary>
        /// Every game scene. A game whose namespace names its chapter and game keeps that name; the
        /// others take free ones. The chapter map holds one element each.
        /// </summary>
        public static readonly string[] Games =
        {
            "cap0game1",
            "cap0game2",
            "cap0game3",
            "cap0game4",
            "cap0game5",
            "cap1game1",
            "cap1game2",
            "cap1game3",
            "cap1game4",
            "cap2game1",
            "cap2game2",
            "cap2game3",
            "cap2game4",
            "cap3game1",
            "cap3game2",
            "cap3game3",
            "cap4game1",
            "cap4game2",
            "cap4game3",
            "cap5game1",
            "cap5game2",
            "cap5game3",
            "cap5game4",
            "cap5game5",
            "cap6game1",
            "cap6game2",
            "cap6game3",
            "cap6game4",
            "cap7game5",
        };

        public static void RegisterAll()
        {
            foreach (SceneAttribute scene in All)
            {
                MethodInfo builder = all.First(s => s.scene == scene).builder;
                EngineHost.RegisterScene(scene.Name, () => builder.Invoke(null, null));
            }
        }
    }
}
