/*
 * A layer that records an image file name, marked ReadOnly.
 */
using UnityEngine;

namespace SuperTiled2Unity
{
    public class SuperImageLayer : SuperLayer
    {
        [ReadOnly]
        public string m_ImageFilename;
    }
}
