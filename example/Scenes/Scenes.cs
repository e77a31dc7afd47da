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
        /// Every game scene with the script that runs it. A game whose namespace names its chapter
        /// and game keeps that name; the others take free ones. The chapter map holds one element
        /// each.
        /// </summary>
        public static readonly (string scene, string game)[] Games =
        {
            ("cap0game1", "RoundingPuzzleGame"),
            ("cap0game2", "NorthCalcGame"),
            ("cap0game3", "HorseGameManager"),
            ("cap0game4", "EquationOrderCalcGame"),
            ("cap0game5", "FractionCalcGame"),
            ("cap1game1", "OrangeGameManager"),
            ("cap1game2", "NorthPoleGameManager"),
            ("cap1game3", "CandyGameManager"),
            ("cap1game4", "GreenWeekQuestionsGame"),
            ("cap2game1", "ChairCalculationGameManager"),
            ("cap2game2", "CountBallsGameManager"),
            ("cap2game3", "EggGameManager"),
            ("cap2game4", "DataOrganizationGame"),
            ("cap3game1", "BusCalcGame"),
            ("cap3game2", "CandyMultiplicationCalc"),
            ("cap3game3", "StarsDivisionCalcGame"),
            ("cap4game1", "FormCompareFractionGameManager"),
            ("cap4game2", "FormFractionGameManager"),
            ("cap4game3", "GraphicRepresentationCalcGame"),
            ("cap5game1", "FormSideGameManager"),
            ("cap5game2", "FormsMathGameManager"),
            ("cap5game3", "ShapeCountGameManager"),
            ("cap5game4", "ShapeElementTypeGame"),
            ("cap5game5", "ShapeLocalizationGame"),
            ("cap6game1", "BusGameManager"),
            ("cap6game2", "FlyingBirdGame"),
            ("cap6game3", "RocketRollGame"),
            ("cap6game4", "RunningBoyGame"),
            ("cap7game5", "DivisionCalcGame"),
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
