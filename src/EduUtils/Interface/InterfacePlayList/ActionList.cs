using System.Collections.Generic;

namespace EduUtils.Interface.InterfacePlayList
{
    /// <summary>
    /// The chapters' play lists and the chapter chosen, which the book's main menu sets before it
    /// loads the chapter map.
    /// </summary>
    public static class ActionList
    {
        private static readonly Dictionary<int, ActionChapter> chapters = new Dictionary<int, ActionChapter>();

        /// <summary>
        /// -1 until a chapter is chosen.
        /// </summary>
        public static int currentChapterIndex { get; set; } = -1;

        /// <summary>
        /// The play list of the chosen chapter; one with no actions until it is given some.
        /// </summary>
        public static ActionChapter currentChapter
        {
            get
            {
                if (!chapters.TryGetValue(currentChapterIndex, out ActionChapter chapter))
                {
                    chapter = new ActionChapter();
                    chapters.Add(currentChapterIndex, chapter);
                }
                return chapter;
            }
        }
    }
}
