using UnityEngine;

namespace EduUtils.Interface.CapitolInterface
{
    /// <summary>
    /// A lesson or a game on the chapter map. Its ElementID is the number its name ends with, as
    /// in "cap1game3".
    /// </summary>
    public class Element : MonoBehaviour
    {
        public CapElementType type;
        public int ElementID;

        /// <summary>
        /// True when a play list action names this element, given the ID that
        /// InterfaceAction.parseName() reads from the action's name.
        /// </summary>
        public bool isSameElementMetadata(int elementID)
        {
            return ElementID == elementID;
        }
    }
}
