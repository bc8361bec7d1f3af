/*
 * Describes one room as a set of floor tiles plus wall, item and plinth groups, and lets the
 * owning map decide which rooms are visible. A position belongs to the room when it snaps to the
 * grid cell of one of its tiles. Showing and hiding run two coroutines, one fading floor
 * brightness and one fading item and plinth alpha over ROOM_FADE_TIME. Each coroutine is stopped
 * and restarted on every request, so a new fade replaces the old one. The entrances list, filled
 * by Map.AsignEntrancesToRooms, drives entrance visibility and, with stairs, GetAdjacentRooms.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HouseScene
{
	public class Room : MonoBehaviour
	{
		public enum Ambient {[StringValue("NONE")] NONE, [StringValue("INTERIOR")] INTERIOR, [StringValue("EXTERIOR")] EXTERIOR};
		/// <summary>
		/// Seconds for a full fade from 0 to 1 in the floor and item coroutines.
		/// </summary>
		public static float ROOM_FADE_TIME = 0.5f;

		public string name;
		public GameObject[] tiles;
		public GameObject[] topWalls;
		public GameObject[] oclusiveWalls;
		public GameObject floorGroup;
		public GameObject itemsGroup;
		public GameObject plinthGroup;
		public Ambient ambient = Ambient.INTERIOR;
		public int depth = -1;
		public List<Entrance> entrances;

		Bounds bounds;

		Coroutine showFloorCoroutine, showItemsCoroutine;

		/// <summary>
		/// The bounds span the tile positions: the centre is the midpoint of the extreme x and y
		/// values, and the size is their difference. Example: tiles at x 0 and 4 and y 1 and 3 give
		/// centre (2, 2) and size (4, 2), measured between tile positions rather than tile edges.
		/// </summary>
		public Room (GameObject[] tiles)
		{
			this.tiles = tiles;

			float greatestX = float.MinValue;
			float greatestY = greatestX;
			float lowestX = float.MaxValue;
			float lowestY = lowestX;
			foreach (GameObject t in tiles) {
				Vector2 tilePos = t.transform.position;

				if (tilePos.x < lowestX) {
					lowestX = tilePos.x;
				} 
				if (tilePos.x > greatestX) {
					greatestX = tilePos.x;
				}

				if (tilePos.y < lowestY) {
					lowestY = tilePos.y;
				}
				if (tilePos.y > greatestY) {
					greatestY = tilePos.y;
				}
			}
			this.bounds = new Bounds (new Vector2 ((greatestX - lowestX) / 2.0f + lowestX, (greatestY - lowestY) / 2.0f + lowestY), new Vector2 (greatestX - lowestX, greatestY - lowestY));
		}

		public Bounds Bounds
		{
			get { return this.bounds; }
			set { this.bounds = value; }
		}

		public bool IsInsideRoom(Vector2 pos)
		{
		    return this.GetTileAtPosition(pos) != null;
        }

		/// <summary>
		/// Snaps pos to the left-bottom corner of its tile cell and looks for a tile whose
		/// left-bottom corner matches, using Unity's approximate Vector2 equality.
		/// </summary>
		private GameObject GetTileAtPosition(Vector2 pos)
		{
		    Vector2 posAlligment = Utils.WorldToTileLeftBottomOrigin(pos);
			foreach (GameObject t in this.tiles)
			{
				bool scaleXNegative = t.transform.localScale.x < 0;
				Vector2 leftTilePos = scaleXNegative ? (Vector2)t.transform.position + 2 * Utils.LEFT : (Vector2)t.transform.position; //If the tile is flipped the position is in the rigth bottom corner, but we need the left bottom corner.
				if (leftTilePos == posAlligment)
				{
					return t;
				}
			}
			return null;
		}

		public bool Contains (Vector2 position)
		{
			return this.GetTileAtPosition(position) != null;
		}

		public void Colorize(Color color)
		{
			//Set floor color
			foreach (GameObject t in tiles)
			{
				// Tiles and top walls without a SpriteRenderer are skipped.
				if (t.GetComponent<SpriteRenderer>() != null)
				{
					t.GetComponent<SpriteRenderer>().color = color;
				}
			}

			//Set wall color
			foreach (GameObject t in this.topWalls)
			{
				if (t.GetComponent<SpriteRenderer>() != null)
				{
					t.GetComponent<SpriteRenderer>().color = color;
				}
			}
		}

		public void Highlight ()
		{
			GameObject fogFx = Resources.Load<GameObject> ("Prefabs/Others/ClickableEffect");
		
		}

		public List<GameObject> GetFloorTiles()
		{
			return this.tiles.ToList();
		}

		public void Show()
		{
			// Content and occlusive walls change only for interior rooms; entrances, floor and top
			// walls change for every room.
			if(ambient == Ambient.INTERIOR)
			{
				this.SetContentAlpha(1.0f);
				this.OclusiveWallsColorTransition(0, 0);
			}
			this.ShowEntrances(true);
			this.SetFloorBright(1.0f);
			this.TopWallsColorTransition(1.0f, 1.0f);
		}

		public void Hide()
		{
			// Hidden exterior rooms keep their floor brightness and content, and plinths are not
			// touched here.
			if(ambient == Ambient.INTERIOR)
			{
				this.SetContentAlpha(0.0f);
				this.SetFloorBright(0.0f);
			}
			
			this.ShowEntrances(false);
			this.TopWallsColorTransition(1.0f, 0.0f);
		}

		public void TopWallsColorTransition(float alpha, float bright)
		{
			foreach(GameObject g in this.topWalls)
			{
				// Every top wall must carry a Wall component, since the GetComponent result is
				// used directly.
				g.GetComponent<Wall>().ColorTransition(alpha, bright);
			}
		}

		public void OclusiveWallsColorTransition(float alpha, float bright)
		{
			foreach(GameObject g in this.oclusiveWalls)
			{
				g.GetComponent<Wall>().ColorTransition(alpha, bright);
			}
		}

		public void SetContentAlpha(float alpha)
		{
			// Stopping the running item fade first keeps two fades from fighting over the same
			// sprites. A new fade starts only while the room is active in the hierarchy.
			if (this.showItemsCoroutine != null)
			{
				this.StopCoroutine(this.showItemsCoroutine);
			}
			
			if (this.gameObject.activeInHierarchy)
				this.showItemsCoroutine = StartCoroutine(this.TransitionItems(alpha));
			
			// Item colliders are enabled only at exactly full alpha, so items in a hidden or
			// fading-out room cannot be clicked.
			bool beClickable = alpha == 1.0f;

			foreach(BoxCollider2D item in this.itemsGroup.GetComponentsInChildren<BoxCollider2D>(true))
			{
				item.enabled = beClickable;
			}
		}

		public void SetFloorBright(float bright)
		{
			if (this.showFloorCoroutine != null)
			{
				this.StopCoroutine(this.showFloorCoroutine);
			}
			
			if (this.gameObject.activeInHierarchy)
				this.showFloorCoroutine = StartCoroutine(this.TransitionFloorTiles(bright));
		}

		public void ShowPlinth(bool show)
		{
			// Toggles plinth renderers at once, including inactive ones, without fading.
			foreach (SpriteRenderer sr in this.plinthGroup.GetComponentsInChildren<SpriteRenderer>(true))
			{
				sr.enabled = show;
			}
		}

		public void ShowEntrances(bool show)
		{
			// When showing, entrances whose top room is this room are fully exposed and the rest
			// show only their front. Hiding fades them out and leaves Visibility unchanged.
			foreach (Entrance e in this.entrances)
			{
				e.TransitionAlpha( show ? 1: 0);
				if (show)
				{
					if(e.topRoom == this)
					{
						e.Visibility = Entrance.eVisibility.EXPOSED;
					}else
					{
						e.Visibility = Entrance.eVisibility.ONLY_FRONT;
					}
				}
			}
		}

		public void ShowEntrances(bool show, Room topRoom)
		{
            foreach (Entrance e in this.entrances)
            {
                e.TransitionAlpha(show ? 1 : 0);
				if (show)
				{
					// An entrance is shown in full when this room or the given top room is its top
					// room; the others show only their front.
					bool itAppearsAtTheBottom = e.topRoom == this || e.topRoom == topRoom;
					e.Visibility = itAppearsAtTheBottom ? Entrance.eVisibility.EXPOSED : Entrance.eVisibility.ONLY_FRONT;
				}
            }
        }

        public void SetTopWallsColor(Color color)
		{
			foreach(GameObject t in this.topWalls)
			{
				SpriteRenderer wallSprite = t.GetComponent<SpriteRenderer>();
				
				Color wallColor =  new Color(color.r, color.g, color.b, wallSprite.color.a); //Change rgd without changing alpha
				wallSprite.color = wallColor;

				//Skirting
				float zIndex = color == Color.black ? 0.1f : 0;
				t.transform.position = new Vector3(t.transform.position.x, t.transform.position.y, zIndex);//By caulk the wall is over the person but only for skrints
			}

		}

		public override string ToString()
		{
			return this.name;
		}

		IEnumerator TransitionFloorTiles(float finalBright)
		{
			// floorGroup needs at least one child with a SpriteRenderer for this start value to be
			// read.
			float bright = floorGroup.transform.GetChild(0).GetComponent<SpriteRenderer>().color.r; //Bright of the first floot tile is used as the bright reference.
			float increment = finalBright > bright ? 1 : -1; //+1 or -1 depending if display or hide the room.

			while (bright != finalBright)
			{
				// Example: at 60 frames per second each step is about 0.0167 / 0.5 = 0.033, so a
				// full fade takes about 30 frames.
				bright += increment * Time.deltaTime / ROOM_FADE_TIME;
				// Clamping lets the value land exactly on a target of 0 or 1, which ends the loop.
				// If the start already equals the target, the loop does not run.
				bright = Mathf.Clamp01(bright);

				foreach (SpriteRenderer sr in floorGroup.GetComponentsInChildren<SpriteRenderer>(true))
				{
					sr.color = new Color(bright, bright, bright, 1);
				}
				yield return 0;
			}
		}


		IEnumerator TransitionItems(float finalAlpha)
		{
			// Placeholders are activated before a fade-in so their sprites take part, and
			// deactivated only after a fade-out reaches zero.
			if(finalAlpha > 0)
			{
				this.ShowAllPlaceHolders();
			}

			float alpha = floorGroup.transform.GetChild(0).GetComponent<SpriteRenderer>().color.r; //Bright of the first floot tile is used as the bright reference.
			float increment = finalAlpha > alpha ? 1 : -1; //+1 or -1 depending if display or hide the room.

			while (alpha != finalAlpha)
			{
				alpha += increment * Time.deltaTime / ROOM_FADE_TIME;
				alpha = Mathf.Clamp01(alpha);

				foreach (SpriteRenderer sr in itemsGroup.GetComponentsInChildren<SpriteRenderer>(true))
				{
					// Only alpha changes; each sprite keeps its own color.
					sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
				}

				foreach (SpriteRenderer sr in plinthGroup.GetComponentsInChildren<SpriteRenderer>(true))
				{
					sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
				}

				yield return 0;
			}

			if (alpha == 0)
			{
				this.HideAllPlaceHolders();
			}
		}
		
		public List<Room> GetAdjacentRooms()
		{
            List<Room> adjacentRooms = new List<Room>();

            //Find the adjacent rooms using the doors
            foreach (Entrance entrance in this.entrances)
            {
                // Only Door entrances count, so windows never make rooms adjacent. Stairs exits
                // are looked up across the whole house, and each room appears at most once.
                if (entrance is Door)
                {
                    if(entrance.bottomRoom != this && !adjacentRooms.Contains(entrance.bottomRoom))
                        adjacentRooms.Add(entrance.bottomRoom);
                    
                    if(entrance.topRoom != this && !adjacentRooms.Contains(entrance.topRoom))
                        adjacentRooms.Add(entrance.topRoom);
                }
            }

            //Find the adjacent rooms using the stairs (they may not be at a door)
            Stairs[] stairs = this.itemsGroup.GetComponentsInChildren<Stairs>(true);
            if (stairs.Length > 0)
            {
                foreach(Stairs s in stairs)
                {
                    Vector2 stairsExit = s.GetExit();
                    Room adjacentRoomByStairs = House.Instance.GetRoomAtPosition(stairsExit);
                    if (!adjacentRooms.Contains(adjacentRoomByStairs))
                    {
                        adjacentRooms.Add(adjacentRoomByStairs);
                    }
                }
            }

            return adjacentRooms;
        }

		void HideAllPlaceHolders()
		{
			// Only active placeholders are found here. ShowAllPlaceHolders includes inactive ones,
			// so it can reactivate those hidden here.
			foreach(PlaceHolder ph in this.itemsGroup.GetComponentsInChildren<PlaceHolder>())
			{
				ph.gameObject.SetActive(false);
			}
		}
		
		void ShowAllPlaceHolders()
		{
			foreach(PlaceHolder ph in this.itemsGroup.GetComponentsInChildren<PlaceHolder>(true))
			{
				ph.gameObject.SetActive(true);
			}
		}
	}
}
