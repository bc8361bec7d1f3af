/*
 * Sorts once in Start; later moves or offset changes are not applied.
 */
using UnityEngine;

namespace SuperTiled2Unity
{
    public class OverheadSorterStatic : OverheadSorter
    {
        void Start()
        {
            SortOnYPosition();
        }
    }
}
