/*
 * Represents one floor of a house built from its child components: rooms, entrances, placeholders,
 * stairs and windows are looked up in the child hierarchy on each access rather than cached. Awake
 * creates the path finder for this map and shifts the bounds vertically by the floor times the
 * house's map separation. AsignEntrancesToRooms links each entrance to the rooms under its two
 * triggers. UpdateCurrentRoom then tracks the room under the player, and the UpdateRoomsVisibility
 * overloads fade other rooms out and the shown room, or a top and bottom pair, in through Room's
 * fade calls. The other methods pick free placeholders, find stairs and draw debug overlays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Persistence;
using UnityEngine;

namespace HouseScene
{
    public class Map : MonoBehaviour
    {
        public Persistence.Neighborhood neighborhood;
        public House.Style style;
        public int floor;
        public int house;
        /// <summary>
        /// Room the player stands in. UpdateCurrentRoom refreshes it, and the parameterless
        /// UpdateRoomsVisibility requires it.
        /// </summary>
        public Room currentRoom;
        public Room upperRoom;
        /// <summary>
        /// World-space area of the map. Awake shifts its centre by the floor offset, and Contains
        /// and the selection gizmo read it.
        /// </summary>
        public Bounds bounds;
        public int width;
        public int height;
        public MapPathFinder pathFinder;
        GameObject debug;

        private readonly float WALLS_FADE_TIME = 2.0f;
        private readonly string WALL_TAG = "Wall";
        private readonly string FLOOR_TAG = "Floor";

        /// <summary>
        /// Only rooms on active child objects are returned, and the hierarchy is searched again on
        /// every access, so each loop over Rooms runs a new search.
        /// </summary>
        public Room[] Rooms
        {
            get
            {
                return this.gameObject.GetComponentsInChildren<Room>();
            }
        }

        public Entrance[] Entrances
        {
            get
            {
                return this.gameObject.GetComponentsInChildren<Entrance>();
            }
        }

        #region Monobehavior callback methods
        // Use this for initialization

        public void Awake()
        {
            // The path finder is built once, with this map as its source.
            this.pathFinder = new MapPathFinder(this);
            // Example: with floor 2 the centre moves up by twice
            // House.VERTICAL_SEPARATION_BETWEEN_MAPS; floor 0 leaves it unchanged.
            this.bounds.center = this.bounds.center + new Vector3(0, floor * House.VERTICAL_SEPARATION_BETWEEN_MAPS, 0);
        }

        #endregion
        /// <summary>
        /// Returns the first room, in hierarchy order, that owns a tile at the position's grid
        /// cell. Returns null when the point lies on no room tile.
        /// </summary>
        public Room GetRoomAtPosition(Vector2 pos)
        {
            foreach (Room r in this.Rooms)
            {
                if (r.IsInsideRoom(pos))
                {
                    return r;
                }
            }

            return null;
        }

        /// <summary>
        /// Delegates to the path finder and logs the waypoints before returning them unchanged.
        /// </summary>
        public Vector2[] FindPath(Vector2 origen, Vector2 dest)
        {
            Vector2[] path = this.pathFinder.GetPathToDestination(origen, dest);

            string msgPath = string.Empty;
            foreach (Vector2 p in path)
            {
                msgPath += p + ", ";
            }

            Debug.Log("Path: " + msgPath);

            return path;
        }

        public PlaceHolder[] GetAllPlaceHolders()
        {
            return this.transform.GetComponentsInChildren<PlaceHolder>(false);
        }

        /// <summary>
        /// Chooses uniformly among enabled, available placeholders of the given type. An
        /// orientation of NONE matches every orientation; any other value matches only itself.
        /// </summary>
        public PlaceHolder GetRandomPlaceHolder(PlaceHolder.Type location, PlaceHolder.Orientation orientation) 
        {
            PlaceHolder[] availablePlaceHolders = this.transform.GetComponentsInChildren<PlaceHolder>(false)
                .Where(ph => ph.type == location 
                && (orientation == ph.orientation || orientation == PlaceHolder.Orientation.NONE) 
                && ph.isAvailable 
                && ph.enabled == true
                ).ToArray();

            if (availablePlaceHolders.Length == 0)
            {
                return null; //There are no free placeholders
            }

            // The integer Random.Range excludes its upper bound, so with 3 candidates the index is
            // 0, 1 or 2.
            return availablePlaceHolders[UnityEngine.Random.Range(0, availablePlaceHolders.Length)];
        }

        public bool Contains(Vector2 position)
        {
            return this.bounds.Contains(position);
        }

        /// <summary>
        /// Returns the first stairs of the requested direction among this map's children, or null
        /// if there are none.
        /// </summary>
        public Stairs GetStairsObject(Stairs.Direction direction)
        {
            foreach (Stairs s in this.GetComponentsInChildren<Stairs>())
            {
                if (s.direction == direction)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Links each entrance to the rooms containing its top and bottom triggers, filling the
        /// room entrance lists that Room.ShowEntrances and Room.GetAdjacentRooms iterate. It then
        /// moves the entrance under a new Entrances folder. A second call would create another
        /// folder and add each entrance to the lists again.
        /// </summary>
        public void AsignEntrancesToRooms()
        {
            GameObject entrancesFolder = new GameObject("Entrances");
            entrancesFolder.transform.SetParent(this.transform);

            foreach (Entrance e in this.Entrances)
            {
                // The top trigger decides topRoom and the bottom trigger decides bottomRoom.
                // Room.ShowEntrances later uses this pairing to show an entrance fully exposed or
                // only its front.
                e.topRoom = this.GetRoomAtPosition(e.triggerTop.transform.position);
                e.bottomRoom = this.GetRoomAtPosition(e.triggerBottom.transform.position);

                // An entrance is registered only when both triggers fall inside rooms. Otherwise
                // it stays in neither list but is still reparented.
                if (e.topRoom != null && e.bottomRoom != null)
                {
                    e.topRoom.entrances.Add(e);
                    e.bottomRoom.entrances.Add(e);
                }
                else
                {
                    Debug.Log("Entrance " + e + " has triggers positioned out of any map/room");
                }

                //Change the parent

                e.transform.SetParent(entrancesFolder.transform);
            }
        }

        /// <summary>
        /// Collects tiles of interior rooms only; exterior rooms add nothing.
        /// </summary>
        public List<GameObject> GetAllFloorTilesInside()
        {
            List<GameObject> floorTilesInside = new List<GameObject>();
            foreach(Room r in this.Rooms)
            {
                if(r.ambient == Room.Ambient.INTERIOR)
                {
                    floorTilesInside.AddRange(r.GetFloorTiles());
                }
            }
            return floorTilesInside;
        }

        /// <summary>
        /// NON_INTERACTIVE makes a window ignore interaction, because Window.UserInteraction
        /// returns at once in that state.
        /// </summary>
        public void DisableAllWindows()
        {
            foreach (Window window in this.GetComponentsInChildren<Window>())
            {
                window.State = Entrance.eState.NON_INTERACTIVE;
            }
        }

        public void UpdateCurrentRoom()
        {
            Room oldCurrentRoom = this.currentRoom;
            // The player's position loses its z here. On a miss currentRoom is left null and the
            // HUD is not touched.
            this.currentRoom = this.GetRoomAtPosition(Player.Instance.transform.position);
            if(this.currentRoom == null)
            {
                Debug.LogError("The player is not in any room: "+this.gameObject.name +" pos: "+ Player.Instance.transform.position);
                return;
            }
            
            // The HUD refresh runs only when the room changes and a HUD instance exists.
            if(oldCurrentRoom != this.currentRoom)
            {
                if (Hud.Instance != null)
                    Hud.Instance.UpdateHUD();
            }
        }

        public void UpdateRoomsVisibility()
        {
            // With currentRoom null the method logs and returns without changing any room.
            if (this.currentRoom == null)
            {
                Debug.LogError("The player is not in any room");
                return;
            }

            Debug.Log("Update rooms visibility " + this.currentRoom);

            //Hide all rooms
            foreach (Room r in this.Rooms)
            {
                // Other interior rooms fade content and floor to zero. Exterior rooms keep their
                // floor and content, but like interiors they lose entrances and plinth, and their
                // top walls go to alpha 1 with brightness 0.
                if (r != this.currentRoom)
                {
                    if(r.ambient == Room.Ambient.INTERIOR)
                    {
                        r.SetContentAlpha(0.0f);
                        r.SetFloorBright(0.0f);
                    }

                    r.ShowEntrances(false);
                    r.ShowPlinth(false);
                    r.TopWallsColorTransition(1.0f, 0.0f);
                }
            }

            //Show the current room
            if(this.currentRoom.ambient == Room.Ambient.INTERIOR)
            {
                this.currentRoom.SetContentAlpha(1.0f);
                // Occlusive walls of an interior current room go to alpha 0 so they do not cover
                // the room.
                this.currentRoom.OclusiveWallsColorTransition(0f, 0);
            }
            

            this.currentRoom.ShowEntrances(true);
            this.currentRoom.ShowPlinth(true);
            // Floor brightness and top walls are restored for the current room whatever its
            // ambient.
            this.currentRoom.SetFloorBright(1.0f);
            this.currentRoom.TopWallsColorTransition(1f,1f);
        }

        /// <summary>
        /// Shows two rooms at once and hides every other room the same way as the single-room
        /// overload. Unlike that overload, both rooms get content alpha 1 regardless of ambient.
        /// Both arguments must be non-null, since their methods are called directly.
        /// </summary>
        public void UpdateRoomsVisibility(Room topRoom, Room bottomRoom)
        {
            Debug.Log(String.Format("Update rooms visibility (top {0}, bottom {1})", topRoom, bottomRoom));
            foreach (Room r in this.Rooms)
            {
                if (r != topRoom && r != bottomRoom)
                {
                    if (r.ambient == Room.Ambient.INTERIOR)
                    {
                        r.SetContentAlpha(0.0f);
                        r.SetFloorBright(0.0f);
                    }

                    r.ShowEntrances(false);
                    r.ShowPlinth(false);
                    r.TopWallsColorTransition(1.0f, 0.0f);
                }
            }
            topRoom.SetContentAlpha(1.0f);
            topRoom.ShowEntrances(true);
            topRoom.SetFloorBright(1.0f);
            topRoom.ShowPlinth(true);
            topRoom.TopWallsColorTransition(1f, 1f);

            bottomRoom.SetContentAlpha(1.0f);
            bottomRoom.ShowPlinth(true);
            // Passing topRoom lets the bottom room fully expose entrances whose top room is either
            // of the two shown rooms.
            bottomRoom.ShowEntrances(true, topRoom);
            bottomRoom.SetFloorBright(1.0f);
            bottomRoom.TopWallsColorTransition(1.0f, 1.0f);

            if (topRoom.ambient == Room.Ambient.INTERIOR)
            {
                topRoom.OclusiveWallsColorTransition(0f, 0);
            }
            
            if (bottomRoom.ambient == Room.Ambient.INTERIOR)
            {
                bottomRoom.OclusiveWallsColorTransition(0f, 0);
            }
        }

        public void DisableAllPlinths()
        {
            foreach(Room room in this.Rooms)
            {
                room.ShowPlinth(false);
            }
        }

        /// <summary>
        /// True builds a grid of translucent tiles, one per path finder cell, red for obstacles and
        /// green for free cells. False destroys that grid, so it must have been built before.
        /// </summary>
        public void DrawGrid(bool enable)
        {
            if (enable)
            {
                debug = new GameObject();
                debug.name = "Debug grid";
                debug.transform.SetParent(this.transform);
                debug.transform.position = this.transform.position;

                GameObject tilePrefab = Resources.Load<GameObject>("Prefabs/GUI/tile_debug");
                // Example: a 10 by 8 obstacle grid creates 80 tiles.
                for (int x = 0; x < this.pathFinder.GridObstacles.GetLength(0); x++)
                {
                    for (int y = 0; y < this.pathFinder.GridObstacles.GetLength(1); y++)
                    {
                        GameObject debugTile = GameObject.Instantiate(tilePrefab);
                        debugTile.transform.position = this.pathFinder.CartesianCoordinatesToWorld(new Vector2(x, y));
                              
                        Color c = this.pathFinder.GridObstacles[x, y] ? Color.red : Color.green;
                        c = new Color(c.r, c.g, c.b, 0.25f); //Update alpha
                        debugTile.GetComponent<SpriteRenderer>().color = c;
                        debugTile.GetComponent<SpriteRenderer>().sortingLayerName = "UI Over";
                        // With worldPositionStays false, the position set above becomes the local
                        // position under the grid root, which sits at the map's position.
                        debugTile.transform.SetParent(debug.transform, false);
                    }
                }
            }
            else
            {
                Destroy(this.debug.gameObject);
                this.debug = null;
            }

        }

        public void ColorRooms(bool enable)
        {
            foreach (Room room in this.Rooms)
            {
                if (enable)
                {
                    // Each channel lies between 0.2 and 1, so no room turns near black; disabling
                    // resets the tint to white.
                    room.Colorize(new Color(UnityEngine.Random.Range(0.2f,1f), UnityEngine.Random.Range(0.2f, 1f), UnityEngine.Random.Range(0.2f, 1f), 1));
                }
                else
                {
                    room.Colorize(Color.white);
                }
            }
        }

        /// <summary>
        /// Draws the map bounds in the editor while the map is selected, including the floor shift
        /// once Awake has run.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            Gizmos.DrawWireCube(this.bounds.center, this.bounds.size);
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// While the map is inactive its rooms start no fade coroutines, because Room starts them
        /// only when active in the hierarchy.
        /// </summary>
        public void Hide()
        {
            this.gameObject.SetActive(false);
        }


    }
}
