using UnityEngine;

namespace EduUtils.Interface.VirtualRevista.Areas.Internal
{
    /// <summary>
    /// Names the areas drawn on the virtual book's pages, as an asset.
    /// </summary>
    public abstract class AbstractMetadataGenerator : ScriptableObject
    {
        /// <summary>
        /// The metadata of an area: leftPageNumber is the number of the left page of the spread,
        /// indexOnPage the area's index on its page.
        /// </summary>
        public abstract string Generate(DrawnArea area, int leftPageNumber, int indexOnPage);

        /// <summary>
        /// Forgets what earlier Generate calls kept.
        /// </summary>
        public abstract void Reset();
    }
}
