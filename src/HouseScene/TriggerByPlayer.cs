/*
 * Tells Interactive components when the player enters or leaves this trigger area. Depending on
 * interactiveListener, it notifies the parent's Interactive or the Interactive components below
 * this object. With CHILDREN, recursive decides whether an entry reaches only the direct children
 * or every descendant, but an exit always reaches every Interactive found by
 * GetComponentsInChildren. CheckPlayerInRange applies the same enter or exit notices on demand,
 * based on whether this collider currently touches the player's collider.
 */
using UnityEngine;

namespace HouseScene
{
    public class TriggerByPlayer : MonoBehaviour
    {
        public enum InteractiveListener { PARENT, CHILDREN };
        /// <summary>
        /// This applies to entering only. OnTriggerExit2D ignores it.
        /// </summary>
        public bool recursive;

        public InteractiveListener interactiveListener;

        public void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag(Constants.PLAYER_TAG))
            {
                switch (interactiveListener)
                {
                    case InteractiveListener.CHILDREN:
                        if (recursive)
                        {
                            // GetComponentsInChildren also returns an Interactive on this object
                            // itself, and by default only active ones.
                            Interactive[] interactives = GetComponentsInChildren<Interactive>();
                            foreach (Interactive interactive in interactives)
                            {
                                interactive.OnPlayerEntersInteractiveArea();
                            }
                        }
                        else
                        {
                            // Looks only at direct children, one level down. Deeper descendants
                            // and this object are skipped.
                            for (int i = 0; i < transform.childCount; i++)
                            {
                                GameObject child = transform.GetChild(i).gameObject;
                                Interactive interactive = child.GetComponent<Interactive>();
                                if (interactive != null)
                                {
                                    interactive.OnPlayerEntersInteractiveArea();
                                }
                            }
                        }
                        break;
                    case InteractiveListener.PARENT:
                        // Requires an Interactive on the direct parent.
                        transform.parent.GetComponent<Interactive>().OnPlayerEntersInteractiveArea();
                        break;
                }
            }
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag(Constants.PLAYER_TAG))
            {
                switch (interactiveListener)
                {
                    case InteractiveListener.CHILDREN:
                        // No recursive check here, so every Interactive on this object and its
                        // active descendants is told the player left.
                        Interactive[] interactives = GetComponentsInChildren<Interactive>();
                        foreach (Interactive interactive in interactives)
                        {
                            interactive.OnPlayerExitsInteractiveArea();
                        }
                        break;
                    case InteractiveListener.PARENT:
                        transform.parent.GetComponent<Interactive>().OnPlayerExitsInteractiveArea();
                        break;
                }
            }
        }

        public void CheckPlayerInRange()
        {
            // Uses current contact rather than trigger events, so it gives the right state even
            // when no enter or exit event has fired.
            if (GetComponent<Collider2D>().IsTouching(Player.Instance.GetComponent<Collider2D>()))
            {
                switch (interactiveListener)
                {
                    case InteractiveListener.CHILDREN:
                        Interactive[] interactives = GetComponentsInChildren<Interactive>();
                        foreach (Interactive interactive in interactives)
                        {
                            // As on a trigger enter, without recursive only the direct children.
                            if (recursive || ((Component)interactive).transform.parent == transform)
                            {
                                interactive.OnPlayerEntersInteractiveArea();
                            }
                        }
                        break;
                    case InteractiveListener.PARENT:
                        transform.parent.GetComponent<Interactive>().OnPlayerEntersInteractiveArea();
                        break;
                }
            }
            else
            {
                switch (interactiveListener)
                {
                    case InteractiveListener.CHILDREN:
                        // As in OnTriggerExit2D, the exit notice goes to every Interactive found,
                        // whatever recursive is set to.
                        Interactive[] interactives = GetComponentsInChildren<Interactive>();
                        foreach (Interactive interactive in interactives)
                        {
                            interactive.OnPlayerExitsInteractiveArea();
                        }
                        break;
                    case InteractiveListener.PARENT:
                        transform.parent.GetComponent<Interactive>().OnPlayerExitsInteractiveArea();
                        break;
                }
            }
        }
    }
}
