using System.Collections;
using UnityEngine;

namespace HouseScene
{
    /// <summary>
    /// A wall sprite that fades its brightness and alpha when rooms are shown or hidden.
    /// </summary>
    public class Wall : MonoBehaviour
    {
        private Coroutine transition;

        public void ColorTransition(float alpha, float bright)
        {
            if (transition != null)
            {
                StopCoroutine(transition);
            }

            Color finalColor = new Color(bright, bright, bright, alpha);
            // An inactive wall cannot run the fade, so it takes the colour at once.
            if (gameObject.activeInHierarchy)
            {
                transition = StartCoroutine(Transition(finalColor));
            }
            else
            {
                GetComponent<SpriteRenderer>().color = finalColor;
            }
        }

        IEnumerator Transition(Color finalColor)
        {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            Color startColor = sr.color;
            float t = 0;
            while (t < 1)
            {
                t = Mathf.Min(t + Time.deltaTime / Room.ROOM_FADE_TIME, 1);
                sr.color = new Color(Mathf.Lerp(startColor.r, finalColor.r, t), Mathf.Lerp(startColor.g, finalColor.g, t), Mathf.Lerp(startColor.b, finalColor.b, t), Mathf.Lerp(startColor.a, finalColor.a, t));
                yield return 0;
            }
        }
    }
}
