/*
 * A layer type that adds nothing to SuperLayer.
 */
using UnityEngine;

namespace SuperTiled2Unity
{
    public class SuperGroupLayer : SuperLayer
    { }
}
