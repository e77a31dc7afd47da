// A game played through the example's session, as a player types it; the output is kept.
using System.IO;
using System.Linq;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Visual;
using Mate3.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mate3.Tests
{
    public sealed class Play
    {
        private readonly StringWriter output = new StringWriter();

        public Session Session { get; }

        /// <summary>Opens the scene afresh, on the chosen chapter, with a seeded Random.</summary>
        public Play(string scene, int chapter = 0, int seed = 1)
        {
            Session = new Session(output);
            Random.InitState(seed);
            ActionList.currentChapterIndex = chapter;
            Session.Load(scene);
        }

        public Play Do(params string[] commands)
        {
            foreach (string command in commands) Session.Do(command);
            return this;
        }

        public string Text => output.ToString();

        public string Scene => EngineHost.ActiveScene;

        public static GameObject Find(string path) => Session.Find(path);

        public static T Get<T>(string path) => Session.Find(path).GetComponent<T>();

        public static bool Shown(string name) => EngineHost.Objects.Any(go => go.name == name && go.activeInHierarchy);

        /// <summary>Whether the object at that path (parent/child) shows, as a click finds it.</summary>
        public static bool Visible(string path)
        {
            try
            {
                return Find(path) != null;
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }

        public static int Lives => Find("lives").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

        /// <summary>The game has ended on the outro, showing "won" or "lost".</summary>
        public void Ends(string result)
        {
            Assert.Equal("Outro", Scene);
            Assert.Equal(result, Get<ObjectSequence>("result").CurrentChild.name);
        }

        /// <summary>The script of that type in the scene.</summary>
        public static T Script<T>() where T : Object => Object.FindAnyObjectByType<T>();

        public bool Logged(string line) => Text.Split('\n').Any(l => l.Trim() == line);
    }
}
