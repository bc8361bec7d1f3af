/*
 * Keeps the object at the centre of a camera's view, shifted by offset in x and y, with z fixed to
 * zPosition; the main camera is used when none is set. It is placed in both Awake and Start, then
 * each frame only if updateEveryFrame is set, and only when the camera has moved since the last
 * placement.
 */
using UnityEngine;

namespace HouseScene { 
	public class PositionAtCameraCenter : MonoBehaviour {

		public Vector3 offset;
		public float zPosition;
		public bool updateEveryFrame;
		public Camera referencedCamera;

		Vector3 lastPosition;

		// Use this for initialization
		void Start ()
		{
			if (!this.referencedCamera) {
				this.referencedCamera = Camera.main;
			}

			this.Center ();
		}

		void Awake ()
		{
			if (!this.referencedCamera) {
				this.referencedCamera = Camera.main;
			}

			this.Center ();
		}

		// Update is called once per frame
		void Update ()
		{
			if (updateEveryFrame) {
				this.Center ();
			}
		}

		public void Center ()
		{
			if (this.lastPosition != referencedCamera.transform.position) {

				Vector3 referencedPosition = this.referencedCamera.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, offset.z));
				this.transform.position = new Vector3 (referencedPosition.x + offset.x, referencedPosition.y + offset.y, zPosition);
				this.lastPosition = referencedCamera.transform.position;
			}
		}
	}
}
