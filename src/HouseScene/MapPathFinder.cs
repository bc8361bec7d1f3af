/*
 * Builds an obstacle grid for one Map and turns world positions into paths over it. The
 * constructor marks the cells under tagged child objects. Queries convert world points to grid
 * cells relative to the map's transform, run PathFinder on that grid, and turn the resulting node
 * chain back into world points. RemoveObstacle edits the same grid that later searches read.
 */
namespace HouseScene
{
	using System.Collections.Generic;
	using UnityEngine;

	[System.Serializable]
	public class MapPathFinder
	{
		private bool[,] gridObstacles;
		private Map map;
		private Vector2 mapSize;

		public MapPathFinder(Map pMap)
		{
			map = pMap;

			mapSize = new Vector2(map.width, map.height);

			gridObstacles = new bool[map.width, map.height];
			foreach (Transform t in map.GetComponentsInChildren<Transform>())
			{
				GameObject gameObject = t.gameObject;
				if (gameObject.CompareTag("Wall") || gameObject.CompareTag("Door") || gameObject.CompareTag("Furniture") || gameObject.CompareTag("NonWalkable"))
				{
					// Shifts the object's position before conversion by half a tile horizontally,
					// scaled by its horizontal scale, and by half a tile vertically; the int casts
					// then truncate to a cell index.
					Vector2 o = new Vector2(gameObject.transform.localScale.x * BaseGame.HALF_TILE.x, BaseGame.HALF_TILE.y);
					Vector2 coordinates = WorldToCartesianCoordinates((Vector2)gameObject.transform.position - (Vector2)map.transform.position + o);
					gridObstacles[(int)coordinates.x, (int)coordinates.y] = true;
				}
			}
		}

		public bool[,] GridObstacles { get => gridObstacles; set => gridObstacles = value; }

		public Vector2[] GetPathToDestination(Vector2 position, Vector2 destination)
		{
			Vector2 start = WorldToCartesianCoordinates(position - (Vector2)map.transform.position);
			Vector2 target = WorldToCartesianCoordinates(destination - (Vector2)map.transform.position);
			BreadCrumb pathCrumb = PathFinder.FindPathToTarget(start, target, gridObstacles);

			List<Vector2> result = new List<Vector2>();

			while (pathCrumb != null)
			{
				result.Add(CartesianCoordinatesToWorld(pathCrumb.coordinates) + (Vector2)map.transform.position);
				pathCrumb = pathCrumb.next;
			}

			// if distance from givern position to the first step is closer than the distance between the first and the second
			// second is closer to position than the first.
			// In that case remove that step to prevent the player turning back while walking
			if (result.Count > 2)
			{
				// Example: position (0.4, 0), result[0] (0, 0), result[1] (1, 0); 0.6 is less than
				// 1, so the first point is dropped.
				if (Vector2.Distance(position, result[1]) < Vector2.Distance(result[0], result[1]))
				{
					result.RemoveAt(0);
				}
			}
			return result.ToArray();
		}
		public Vector2 WorldToCartesianCoordinates(Vector2 position)
		{

			Vector2 cartesian = Utils.WorldToCartesianCoordinates(position);
			// Adding the map size shifts converted coordinates so they can index the grid;
			// CartesianCoordinatesToWorld subtracts the same shift.
			return cartesian + mapSize;
		}

		public Vector2 CartesianCoordinatesToWorld(Vector2 coordinates)
		{
			Vector2 isoPosition = coordinates - mapSize;
			return Utils.CartesianToIsometric(isoPosition) + Utils.UP;
		}

		public void RemoveObstacle(Vector2 position)
		{
			Vector2 coordinates = WorldToCartesianCoordinates(position - (Vector2)map.transform.position);
			// A cell index outside the grid bounds throws IndexOutOfRangeException here and in
			// IsObstacle.
			gridObstacles[(int)coordinates.x, (int)coordinates.y] = false;
		}

		public bool IsObstacle(Vector2 position)
		{
			Vector2 coordinates = WorldToCartesianCoordinates(position - (Vector2)map.transform.position);
			return gridObstacles[(int)coordinates.x, (int)coordinates.y];
		}
	}
}
