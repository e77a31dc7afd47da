// The start: plays Unity's part. It registers a builder for each scene under its scene name,
// opens the chapter map (or the scene named on the command line) and reads commands, one a line.
using System;
using EduUtils.Interface.InterfacePlayList;

namespace Mate3.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int chapter = 0;
            string scene = "Interface_Capitol";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--chapter" && i + 1 < args.Length)
                {
                    chapter = int.Parse(args[++i]);
                }
                else if (args[i] == "--help")
                {
                    Console.WriteLine(Session.Help);
                    return 0;
                }
                else
                {
                    scene = args[i];
                }
            }

            var session = new Session(Console.Out);
            // The book's main menu chooses the chapter before it opens the chapter map.
            ActionList.currentChapterIndex = chapter;
            session.Load(scene);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!session.Do(line))
                {
                    break;
                }
            }
            return 0;
        }
    }
}
