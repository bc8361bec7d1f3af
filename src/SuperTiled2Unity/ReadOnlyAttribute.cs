using UnityEngine;

// This attribute represents a custom property that becomes a labeled text field in the inspector
// Suggestion from: http://answers.unity3d.com/questions/489942/how-to-make-a-readonly-property-in-inspector.html

namespace SuperTiled2Unity
{
    /// <summary>
    /// Has no members; it only marks fields for inspector drawing.
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
