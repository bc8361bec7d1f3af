/*
 * Splits tools by input. The crowbar, blow torch and alarm hack create an action prefab on mouse
 * press, tied to the target, and the release is passed on to that action. The lock pick and safe
 * box kit instead open a puzzle prefab on a full click, switch the game to the PUZZLE state and
 * HUD, and close the panel. Both paths act only in the HEIST state.
 */
using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// A context button for a tool: held tools run their action while pressed, kits open a puzzle.
    /// </summary>
    public class ButtonTool : MonoBehaviour
    {
        public enum Tool { CROWBAR, LOCK_PICK, BLOW_TORCH, SAFE_BOX_KIT, HACK_ALARM };

        public Tool tool;
        // The Door, SafeBox or AlarmPanel the tool is used on.
        public MonoBehaviour target;
        // The running action of a held tool; destroyed once it completes or is cancelled.
        [System.NonSerialized] public MonoBehaviour action;

        //-------------------------------------------------------------------------
        void OnMouseDown()
        {
            if (Persistence.GameData.gameState != Persistence.State.HEIST)
            {
                return;
            }

            // LOCK_PICK and SAFE_BOX_KIT match no case here, so pressing them leaves action
            // untouched; their work happens on release.
            switch (tool)
            {
                case Tool.CROWBAR:
                    BreakDoorAction breakDoor = Instantiate(Resources.Load<BreakDoorAction>("Prefabs/Actions/BreakDoorAction"));
                    // The cast requires target to be a Door; a target of any other type throws
                    // InvalidCastException.
                    breakDoor.Initialize((Door)target);
                    action = breakDoor;
                    break;
                case Tool.BLOW_TORCH:
                    BlowSafeBoxAction blowSafeBox = Instantiate(Resources.Load<BlowSafeBoxAction>("Prefabs/Actions/BlowSafeBoxAction"));
                    blowSafeBox.Initialize((SafeBox)target);
                    action = blowSafeBox;
                    break;
                case Tool.HACK_ALARM:
                    HackAlarmAction hackAlarm = Instantiate(Resources.Load<HackAlarmAction>("Prefabs/Actions/HackAlarmAction"));
                    hackAlarm.Initialize((AlarmPanel)target);
                    action = hackAlarm;
                    break;
            }
        }

        //-------------------------------------------------------------------------
        void OnMouseUp()
        {
            // The release belongs to the running action, whose own OnMouseUp cancels it.
            if (action)
            {
                // SendMessage calls OnMouseUp on every component of the action's GameObject that
                // has one.
                action.SendMessage("OnMouseUp");
            }
        }

        //-------------------------------------------------------------------------
        void OnMouseUpAsButton()
        {
            if (Persistence.GameData.gameState != Persistence.State.HEIST)
            {
                return;
            }

            // Unity raises this after OnMouseUp, and only when the press and release were over
            // this same collider.
            if (tool == Tool.LOCK_PICK)
            {
                PicklockPuzzle picklockPuzzle = Instantiate(Resources.Load<PicklockPuzzle>("Prefabs/Puzzles/PicklockPuzzle"));
                picklockPuzzle.door = (Door)target;
            }
            else if (tool == Tool.SAFE_BOX_KIT)
            {
                SafeBoxPuzzle safeBoxPuzzle = Instantiate(Resources.Load<SafeBoxPuzzle>("Prefabs/Puzzles/SafeBoxPuzzle"));
                safeBoxPuzzle.safeBox = (SafeBox)target;
            }
            else
            {
                // Held tools stop here, so the state stays HEIST and the panel stays open while
                // their action runs.
                return;
            }

            // Once the state is PUZZLE, the HEIST checks above make every tool button ignore
            // clicks until something sets HEIST again.
            Persistence.GameData.gameState = Persistence.State.PUZZLE;
            Hud.Instance.SwitchToPuzzleHud();
            GetComponentInParent<ContextButtonPanel>().HideAndDestroy();
        }
    }
}
