/*
 * On a click released over this button during a heist, breaks the linked window and removes the
 * panel holding the button. Outside a heist, clicks do nothing.
 */
using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// The context button that breaks a window's glass.
    /// </summary>
    public class ButtonBreakGlass : MonoBehaviour
    {
        public Window window;

        //-------------------------------------------------------------------------
        void OnMouseUpAsButton()
        {
            if (Persistence.GameData.gameState == Persistence.State.HEIST)
            {
                window.Break();
                GetComponentInParent<ContextButtonPanel>().HideAndDestroy();
            }
        }
    }
}
