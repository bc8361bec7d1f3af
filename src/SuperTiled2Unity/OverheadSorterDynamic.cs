/*
 * Re-sorts in LateUpdate only when the transform moved or SetOffset ran, then clears both flags so
 * unchanged frames skip the work.
 */
using UnityEngine;

namespace SuperTiled2Unity
{
    public class OverheadSorterDynamic : OverheadSorter
    {
        void LateUpdate()
        {
            if (transform.hasChanged || offsetChanged)
            {
                SortOnYPosition();
                transform.hasChanged = false;
                offsetChanged = false;
            }
        }
    }
}
