/*
 * Every frame, copies the parent object's SpriteRenderer sorting order onto this object's
 * renderer, keeping both at the same draw depth.
 */
namespace HouseScene
{
	using UnityEngine;

	public class InheritOrderInLayer : MonoBehaviour
	{
		private SpriteRenderer parent;
		private SpriteRenderer child;

		void Start()
		{
			parent = transform.parent.GetComponent<SpriteRenderer>();
			child = GetComponent<SpriteRenderer>();
		}

		void Update()
		{
			child.sortingOrder = parent.sortingOrder;
		}
	}
}
