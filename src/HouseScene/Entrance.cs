using System.Collections;
using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// An opening between a top and a bottom room, with a trigger on each side, shown by its sprite.
    /// </summary>
    public class Entrance : MonoBehaviour
    {
        public enum eState { NON_INTERACTIVE, INTERACTIVE, BROKEN };
        public enum eVisibility { EXPOSED, ONLY_FRONT };

        public Room topRoom;
        public Room bottomRoom;
        public GameObject triggerTop;
        public GameObject triggerBottom;
        public AlarmPanel alarm;
        // Sprites shown for each look; a missing one leaves the sprite as it is.
        public Sprite spriteExposed;
        public Sprite spriteOnlyFront;
        public Sprite spriteBroken;

        [SerializeField] private eState state = eState.INTERACTIVE;
        [SerializeField] private eVisibility visibility = eVisibility.EXPOSED;
        private Coroutine fadeCoroutine;

        public eState State
        {
            get { return state; }
            set
            {
                state = value;
                UpdateGUI();
            }
        }

        public eVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                UpdateGUI();
            }
        }

        public virtual void UpdateGUI()
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            // A broken entrance looks broken from both sides.
            Sprite sprite = state == eState.BROKEN ? spriteBroken : (visibility == eVisibility.EXPOSED ? spriteExposed : spriteOnlyFront);
            if (spriteRenderer != null && sprite != null)
            {
                spriteRenderer.sprite = sprite;
            }
        }

        public void TransitionAlpha(float alpha)
        {
            if (fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
            }

            // As with rooms, an inactive entrance starts no fade.
            if (gameObject.activeInHierarchy)
            {
                fadeCoroutine = StartCoroutine(FadeSprites(alpha));
            }
        }

        IEnumerator FadeSprites(float finalAlpha)
        {
            SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
            // The first sprite's alpha is the starting point; a full fade takes ROOM_FADE_TIME.
            float alpha = sprites.Length > 0 ? sprites[0].color.a : finalAlpha;
            while (alpha != finalAlpha)
            {
                float step = Time.deltaTime / Room.ROOM_FADE_TIME;
                alpha = alpha < finalAlpha ? Mathf.Min(alpha + step, finalAlpha) : Mathf.Max(alpha - step, finalAlpha);
                foreach (SpriteRenderer sr in sprites)
                {
                    sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
                }
                yield return 0;
            }
        }

        public void OnEnterPeekTrigger()
        {
            // An entrance not linked to two rooms has nothing to peek into.
            if (topRoom != null && bottomRoom != null)
            {
                House.Instance.currentMap.UpdateRoomsVisibility(topRoom, bottomRoom);
            }
        }

        public void OnExitPeekTrigger()
        {
            House.Instance.UpdateCurrentRoom();
        }

        public GameObject GetTriggerInThePlayerSide()
        {
            return House.Instance.currentMap.currentRoom == bottomRoom ? triggerBottom : triggerTop;
        }

        public GameObject GetTriggerInThePlayerOppositeSide()
        {
            return House.Instance.currentMap.currentRoom == bottomRoom ? triggerTop : triggerBottom;
        }
    }
}
