using System.Text.RegularExpressions;

namespace EduUtils.Interface.InterfacePlayList
{
    /// <summary>
    /// A step of a chapter's play list. Its name is the name of the map element it opens, such as
    /// "cap1game3".
    /// </summary>
    public class InterfaceAction
    {
        public string name;
        public ActionSubType subType;

        /// <summary>
        /// The element ID the name ends with: "cap1game3" gives 3.
        /// </summary>
        public int parseName()
        {
            return int.Parse(Regex.Match(name, @"\d+$").Value);
        }
    }
}
