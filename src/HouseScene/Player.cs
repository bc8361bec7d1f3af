/*
 * Singleton controller that walks the player along a queue of waypoints while the game state is
 * HEIST. Update drives the animator from the direction vector mov and advances through the steps,
 * recomputing mov toward the next waypoint; FixedUpdate then moves the Rigidbody2D by mov times
 * speedValue. MoveTo fills the queue from the current map's path, and DrawSteps shows fading
 * markers along a path. The teleport coroutines set the state to PAUSED, which halts waypoint
 * movement, move the player behind a fade, and then restore HEIST.
 */
namespace HouseScene
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class Player : MonoBehaviour
	{
		public enum SpeedType { NORMAL, SLOW }

		private static Player _instance;

		private Animator anim;
		/// <summary>
		/// Multiplies speedValue to give the animator's playback speed, so the walk cycle speeds up
		/// along with movement.
		/// </summary>
		public float animationRate;
		public GameObject targetObject;

		public ProgressBar progressBar;

		private Hud hud;

		public bool canMove = true;

		private Vector2 baseMov; //base vector movement
		private Vector2 mov;

		private Vector2 lastPosition;

		private SpeedType _speed;

		private float speedValue;

		private GameObject[] stepSprites;
		private bool mirrorSprite;


		private bool interacting;
		private Vector2 interactingDirection;

		private readonly string START_TAG = "Start";

		private string[] stepSounds = new string[3] { "step_carpet_1", "step_carpet_2", "step_carpet_2" };
		private bool leftStep;

		private List<Vector2> steps;
		private Vector2 lastStep;
		private PlayerCamera camera;

		private readonly float TELEPORT_FADE_TIME = 0.1f;
		/// <summary>
		/// False while TeleportToPositionCoroutine runs; TeleportTo ignores calls until it is true
		/// again.
		/// </summary>
		private bool teleportCoroutineFinished = true;


		public static Player Instance
		{
			get
			{
				return _instance;
			}
		}

		public SpeedType Speed
		{
			get { return _speed; }
			// This setter is the only place speedValue is derived: the GameRules base or sneak
			// speed times the saved speed multiplier.
			set
			{
				_speed = value;
				switch (value)
				{
					case SpeedType.NORMAL:
						speedValue = GameRules.PLAYER_SPEED_BASE * Persistence.GameData.speedMultiplier;
						break;
					case SpeedType.SLOW:
						speedValue = GameRules.PLAYER_SPEED_SNEAK * Persistence.GameData.speedMultiplier;
						break;
				}
			}
		}

		private void Awake()
		{
			// A second Player destroys its own GameObject, leaving the first one as Instance.
			if (_instance != null && _instance != this)
				Destroy(gameObject);
			else
				_instance = this;

			anim = GetComponent<Animator>();

			if (GameObject.Find("HUD") != null)
			{
				hud = GameObject.Find("HUD").GetComponent<Hud>();
			}

			progressBar = GetComponentInChildren<ProgressBar>();
			steps = new List<Vector2>();
			Speed = SpeedType.NORMAL;
		}

		void Start()
		{
			camera = Camera.main.GetComponent<PlayerCamera>();
			if (camera == null)
			{
				Debug.LogError("PlayerCamera script not present in the main camera");
			}


			Speed = SpeedType.NORMAL;
		}

		void Update()
		{
			if (Persistence.GameData.gameState == Persistence.State.HEIST)
			{
				anim.SetBool("moving", (mov.x != 0) || (mov.y != 0));

				// Sideways motion beyond 0.1 in x takes priority over vertical motion; the sprite
				// is mirrored when moving right.
				if ((mov.x > 0.1f) || (mov.x < -0.1f))
				{
					anim.SetFloat("move_side", 1);
					anim.SetFloat("move_up", 0);
					anim.SetFloat("move_down", 0);
					mirrorSprite = mov.x > 0.1f;
				}
				else if (mov.y > 0)
				{
					anim.SetFloat("move_side", 0);
					anim.SetFloat("move_up", 1);
					anim.SetFloat("move_down", 0);
				}
				else if (mov.y < 0)
				{
					anim.SetFloat("move_side", 0);
					anim.SetFloat("move_up", 0);
					anim.SetFloat("move_down", 1);
				}
				// The interaction pose shows only while standing still; it faces up when the
				// target is level or above, and mirrors when the target is level or to the right.
				if (interacting && mov == Vector2.zero)
				{
					anim.SetBool("interacting", true);

					if (interactingDirection.y >= 0)
					{
						anim.SetFloat("move_down", 0);
						anim.SetFloat("move_up", 1);
					}
					else
					{
						anim.SetFloat("move_down", 1);
						anim.SetFloat("move_up", 0);
					}
					mirrorSprite = interactingDirection.x >= 0;
				}
				else
				{
					anim.SetBool("interacting", false);
				}

				GetComponent<Animator>().speed = speedValue * animationRate;

				if (steps.Count > 0)
				{
					// arrive to next step
					if (Vector2.Distance(steps[0], transform.position) < 0.05f)
					{
						// Within 0.05 units the player snaps exactly onto the waypoint, keeping
						// its z, and the waypoint is popped; mov keeps its last value for this
						// frame.
						transform.position = new Vector3(steps[0].x, steps[0].y, transform.position.z);
						lastPosition = transform.position;
						steps.RemoveAt(0);

						if (steps.Count == 0)
						{
							Debug.Log("arrived to destination");
						}
					}
					else
					{
						// Example: at (0,0) heading for (3,4), mov becomes (0.6, 0.8), a unit
						// direction that FixedUpdate scales by speedValue.
						mov = steps[0] - (Vector2)transform.position;
						mov = mov.normalized;
					}
				}
				else
				{
					mov = Vector2.zero;
				}
			}
			else
			{
				anim.SetBool("moving", false);
			}
		}

		void FixedUpdate()
		{
			if (canMove && Persistence.GameData.gameState == Persistence.State.HEIST)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the player
				// covers speedValue units per second along mov.
				GetComponent<Rigidbody2D>().MovePosition(
						GetComponent<Rigidbody2D>().position + mov * speedValue * Time.deltaTime
					);
				GetComponent<SpriteRenderer>().flipX = mirrorSprite;
			}

			// Velocity is cleared every physics step, moving or not, so the body is displaced only
			// through MovePosition.
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}

		public void MoveTo(List<Vector2> steps)
		{
			// pan the camera to final destination position
			if (steps.Count > 0)
			{
				// The camera pans to the last waypoint even outside HEIST, though the queue is
				// replaced only in HEIST.
				Vector2 destination = steps[steps.Count - 1];
				camera.PanToPosition(destination);
			}

			// The caller's list is stored by reference, and Update removes entries from it as each
			// waypoint is reached.
			if (Persistence.GameData.gameState == Persistence.State.HEIST)
				this.steps = steps;
		}

		public GameObject[] DrawSteps(List<Vector2> steps)
		{
			DestroyObjects(stepSprites);
			// One marker per segment between consecutive points; a path of 4 points gives 3
			// markers, placed at points 1 to 3.
			stepSprites = new GameObject[Mathf.Max(0, steps.Count - 1)];

			OrientedSprite templateStepSprite = Resources.Load<OrientedSprite>("Prefabs/Others/Steps");

			Vector2 previousStep = Vector2.zero;
			for (int i = 0; i < steps.Count; i++)
			{
				Vector2 step = steps[i];

				if (i != 0)
				{
					OrientedSprite sprite = Object.Instantiate(templateStepSprite);
					sprite.transform.position = step;
					sprite.SetOrientation(step - previousStep);
					// The fade runs on the marker's own component, so DestroyObjects can stop it;
					// markers start fading 0.5 s apart, at 0.5, 1.0 and 1.5 s for three markers.
					sprite.GetComponent<MonoBehaviour>().StartCoroutine(RemoveEffect(sprite.gameObject, 0.5f, 0.5f * i));

					stepSprites[i - 1] = sprite.gameObject;
				}
				previousStep = step;
			}

			return stepSprites;
		}

		public void DestroyObjects(GameObject[] objects)
		{
			if (objects != null)
			{
				foreach (GameObject obj in objects)
				{
					if (obj != null)
					{
						obj.GetComponent<MonoBehaviour>().StopAllCoroutines();
						Object.Destroy(obj);
					}
				}
			}
		}

		private IEnumerator RemoveEffect(GameObject obj, float duration, float delay)
		{
			yield return new WaitForSeconds(delay);

			float finalAlpha = 0f;
			float time = 0;
			float timeInterval = 0.01f;
			float steps = duration / timeInterval;

			SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
			// The fade starts from the player's own sprite alpha and moves toward zero in duration
			// / 0.01 increments, which is 50 for 0.5 s.
			float alpha = GetComponent<SpriteRenderer>().color.a;
			float alphaIncrement = (finalAlpha - alpha) / steps;

			while ((time < duration) && (renderer != null))
			{
				time += timeInterval;

				alpha += alphaIncrement;
				Utils.SetAlpha(renderer.gameObject, alpha);

				yield return new WaitForSeconds(timeInterval);
			}

			Destroy(obj);
		}

		public void MoveTo(Vector2 destination)
		{
			if (Persistence.GameData.gameState == Persistence.State.HEIST)
			{
				Debug.Log("Current position" + Instance.transform.position);

				// The current map's path from here to the destination becomes the waypoint queue.
				MoveTo(new List<Vector2>(House.Instance.currentMap.FindPath(transform.position, destination)));
			}
		}

		public void TeleportTo(Vector2 destination)
		{
			if (teleportCoroutineFinished)
			{
				// Queued waypoints are dropped so movement does not carry on toward the old
				// destination after the jump.
				steps.Clear();
				StartCoroutine(TeleportToPositionCoroutine(destination));
			}
		}

		public void TeleportWithFade(Vector2 destination)
		{
			Debug.Log("Teleport to " + destination);
			steps.Clear();
			StartCoroutine(TeleportWithFadeCoroutine(destination));
		}

		private IEnumerator TeleportWithFadeCoroutine(Vector3 destination)
		{
			// PAUSED makes Update and FixedUpdate skip movement until both fades finish.
			Persistence.GameData.gameState = Persistence.State.PAUSED;

			float fadeOutTime = 1f;
			float fadeInTime = 1f;

			Map map = House.Instance.GetMapAtPosition(destination);

			Hud.Instance.FadeInTransitionScreen(fadeInTime);
			yield return new WaitForSeconds(fadeInTime);

			transform.position = destination;

			Debug.Log("Player teleported to room " + (map != null ? map.currentRoom : null));

			camera.MoveToPosition(destination);
			House.Instance.UpdateCurrentRoom();
			Hud.Instance.UpdateHUD();

			Hud.Instance.FadeOutTransitionScreen(fadeOutTime);
			yield return new WaitForSeconds(fadeOutTime);

			Persistence.GameData.gameState = Persistence.State.HEIST;
		}

		private IEnumerator TeleportToPositionCoroutine(Vector3 destination)
		{
			Persistence.GameData.gameState = Persistence.State.PAUSED;

			teleportCoroutineFinished = false;
			Map map = House.Instance.GetMapAtPosition(destination);

			Room destinationRoom = map.GetRoomAtPosition(destination);

			SpriteRenderer renderer = GetComponent<SpriteRenderer>();

			while (renderer.color.a > 0)
			{
				// Alpha drops by Time.deltaTime / 0.1 each frame, so at 60 frames per second the
				// fade takes about six frames; the colour is reset to white.
				renderer.color = new Color(1, 1, 1, Mathf.Clamp01(renderer.color.a - Time.deltaTime / TELEPORT_FADE_TIME));
				yield return 0;
			}

			transform.position = destination;

			Debug.Log("Player teleported to room " + map.currentRoom + " position: " + destination);
			House.Instance.UpdateCurrentRoom();

			while (renderer.color.a < 1)
			{
				renderer.color = new Color(1, 1, 1, Mathf.Clamp01(renderer.color.a + Time.deltaTime / TELEPORT_FADE_TIME));
				yield return 0;
			}

			House.Instance.UpdateCurrentRoom();
			Hud.Instance.UpdateHUD();
			camera.PanToStarring();

			teleportCoroutineFinished = true;
			Persistence.GameData.gameState = Persistence.State.HEIST;
		}

		public void PlayStepSound()
		{
			leftStep = !leftStep;
			float pitch = leftStep ? 0.9f : 1.1f;
			SoundManager.Instance.PlayFxPitched(Utils.GetRandomElement(stepSounds),
				1f, pitch);
		}

		public void TeleportBetweenFloors(Vector2 exit)
		{
			TeleportWithFade(exit);
		}

		private bool IsStuckInNonWalkableTile()
		{
			return House.Instance.currentMap.pathFinder.IsObstacle(transform.position);
		}

		public void Stop()
		{
			steps.Clear();
			mov = Vector2.zero;
		}

		public void MovePlayerToStart()
		{
			GameObject start = GameObject.FindGameObjectWithTag(START_TAG);

			if (start == null)
			{
				Debug.LogError("Start tile not provided");
			}

			Vector2 position = (Vector2)start.transform.position + BaseGame.TILE_CENTER_OFFSET;
			transform.position = position;

			// Once deactivated, the marker is no longer returned by later FindGameObjectWithTag
			// calls, because that lookup returns only active objects.
			start.SetActive(false);

			House.Instance.UpdateCurrentRoom();
			House.Instance.HideAllMapsExceptCurrent();
			if (Hud.Instance != null)
			{
				Hud.Instance.UpdateHUD();
			}
		}

		public void StartInteractionAnimation(Vector2 targetPosition)
		{
			interacting = true;
			// Direction from the player to the target, which Update reads to choose the facing of
			// the interaction pose.
			interactingDirection = targetPosition - (Vector2)transform.position;
		}

		public void StopInteractionAnimation()
		{
			interacting = false;
		}
	}
}
