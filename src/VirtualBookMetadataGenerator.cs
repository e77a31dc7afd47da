/*
 * Builds an area's metadata as "<page>_<n>". The page is leftPageNumber for left-side areas and
 * leftPageNumber + 1 otherwise, and n is the 1-based index on the page. For example, left page 4,
 * a right-side area and index 0 give "5_1".
 */
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;

[CreateAssetMenu(fileName = "VirutalBookMetadadaGenerator", menuName = "ScriptableObjects/VirtualBookMetadataGenerator", order = 1)]
public class VirtualBookMetadataGenerator : AbstractMetadataGenerator
{
    public override string Generate(DrawnArea area, int leftPageNumber, int indexOnPage)
    {
        var pageIndex = area.Side == BookSide.LEFT ? leftPageNumber : leftPageNumber + 1;
        return string.Format("{0}_{1}", pageIndex, indexOnPage + 1);
    }

    public override void Reset()
    {
        
    }
}
