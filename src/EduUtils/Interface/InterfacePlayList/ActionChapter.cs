using System.Collections.Generic;

namespace EduUtils.Interface.InterfacePlayList
{
    /// <summary>
    /// The play list of one chapter: its actions in order and the one reached. currentIndex runs
    /// from 0 to the number of actions, where the chapter is done and there is no current action.
    /// </summary>
    public class ActionChapter
    {
        public List<InterfaceAction> actions = new List<InterfaceAction>();

        public int currentIndex { get; private set; }

        public InterfaceAction CurrentAction => getActionAt(currentIndex);

        /// <summary>
        /// Null when the index is out of range.
        /// </summary>
        public InterfaceAction getActionAt(int index)
        {
            if (index < 0 || index >= actions.Count)
            {
                return null;
            }
            return actions[index];
        }

        /// <summary>
        /// Moves past the current action; false when there is none.
        /// </summary>
        public bool NextAction()
        {
            if (currentIndex >= actions.Count)
            {
                return false;
            }
            currentIndex++;
            return true;
        }
    }
}
