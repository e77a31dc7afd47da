using UnityEngine;

namespace EduUtils.Interface.CapitolInterface
{
    /// <summary>
    /// Marks the selected element of the chapter map, with one look for games and one for lessons.
    /// </summary>
    public class Indicator : MonoBehaviour
    {
        [SerializeField] private GameObject gameMark;
        [SerializeField] private GameObject lessonMark;

        /// <summary>
        /// Shows the look that fits the element's type.
        /// </summary>
        public void UpdateIndicator(Element element)
        {
            bool isGame = element.type == CapElementType.GAME;
            gameMark.SetActive(isGame);
            lessonMark.SetActive(!isGame);
        }
    }
}
