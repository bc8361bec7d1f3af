/*
 * A* search over a boolean obstacle grid with eight-way movement, where a diagonal step needs both
 * adjoining orthogonal cells to be walkable. FindPathToTarget searches from the goal back to the
 * start, so the returned node is the start and following next walks toward the goal. Step costs
 * and the heuristic are squared distances, so an orthogonal step costs 1 and a diagonal step costs
 * 2. The goal cell can be entered even when it is an obstacle; in that case the final node is cut,
 * so the path ends beside it.
 */
namespace HouseScene
{
	using UnityEngine;
	using System.Collections.Generic;

	public static class PathFinder
	{
		public static BreadCrumb FindPathToTarget(Vector2 start, Vector2 goal, bool[,] obstacles)
		{
			if (goal.x < 0 || goal.x >= obstacles.GetLength(0) || goal.y < 0 || goal.y >= obstacles.GetLength(1))
			{
				return null;
			}
			// The arguments are swapped on purpose: each node links back to the cell it was
			// reached from, which here points toward the real goal.
			BreadCrumb result = FindPathToTargetReversed(goal, start, obstacles);
			if (obstacles[(int)goal.x, (int)goal.y])
			{
				// If the start equals this blocked goal, the chain has one node and the result
				// becomes null.
				result = RemoveLastBreadCrumb(result);
			}

			return result;
		}

		private static BreadCrumb FindPathToTargetReversed(Vector2 start, Vector2 goal, bool[,] grid)
		{
			MinHeap<BreadCrumb> OpenNodes = new MinHeap<BreadCrumb>(256);
			// Holds one node per cell, so revisiting a cell reuses its scores and set flags
			// instead of creating a duplicate.
			BreadCrumb[,] BreadcrumbsMap = new BreadCrumb[grid.GetLength(0), grid.GetLength(1)];

			{
				BreadCrumb startNode = new BreadCrumb(start);
				startNode.g_score = 0;
				startNode.f_score = GetDistanceSquared(startNode.coordinates, goal);
				BreadcrumbsMap[(int)startNode.coordinates.x, (int)startNode.coordinates.y] = startNode;

				OpenNodes.Add(startNode);
				startNode.inOpenSet = true;
			}

			BreadCrumb current;
			BreadCrumb neighbor;
			int tentative_g_score;
			while (OpenNodes.Count > 0)
			{
				current = OpenNodes.ExtractFirst();
				current.inOpenSet = false;
				current.inClosedSet = true;
				if (current.coordinates == goal)
				{
					return current;
				}

				Vector2[] neighbors = GetWalkableNeighbors(grid, current.coordinates, goal);
				foreach (Vector2 coordinate in neighbors)
				{
					tentative_g_score = current.g_score + GetDistanceSquared(current.coordinates, coordinate);

					if (BreadcrumbsMap[(int)coordinate.x, (int)coordinate.y] == null)
					{
						neighbor = new BreadCrumb(coordinate);
						BreadcrumbsMap[(int)coordinate.x, (int)coordinate.y] = neighbor;
					}
					else
					{
						neighbor = BreadcrumbsMap[(int)coordinate.x, (int)coordinate.y];
					}

					// A closed node whose cost would not improve is skipped; a closed node with a
					// cheaper route falls through and is reopened below.
					if (neighbor.inClosedSet && tentative_g_score >= neighbor.g_score)
					{
						continue;
					}


					if (!neighbor.inOpenSet || tentative_g_score < neighbor.g_score)
					{
						neighbor.next = current;
						neighbor.g_score = tentative_g_score;
						neighbor.f_score = neighbor.g_score + GetDistanceSquared(neighbor.coordinates, goal);

						if (!neighbor.inOpenSet)
						{
							OpenNodes.Add(neighbor);
							neighbor.inOpenSet = true;
							neighbor.inClosedSet = false;
						}
					}
				}
			}

			return null;
		}

		public static int GetDistanceSquared(Vector2 a, Vector2 b)
		{
			// Example: (0,0) to (1,1) gives 1 + 1 = 2, and (0,0) to (3,4) gives 25.
			return Mathf.RoundToInt(Mathf.Pow(b.x - a.x, 2) + Mathf.Pow(b.y - a.y, 2));
		}

		public static Vector2[] GetWalkableNeighbors(bool[,] obstacles, Vector2 coor, Vector2 goal)
		{
			List<Vector2> walkableNeighbors = new List<Vector2>();

			Vector2 up = new Vector2(coor.x, coor.y + 1);
			Vector2 down = new Vector2(coor.x, coor.y - 1);
			Vector2 left = new Vector2(coor.x - 1, coor.y);
			Vector2 right = new Vector2(coor.x + 1, coor.y);
			// The goal counts as walkable whatever the obstacle grid says, so the search can
			// finish on a blocked cell.
			bool upWalkable = IsWalkable(up, obstacles) || up == goal;
			bool downWalkable = IsWalkable(down, obstacles) || down == goal;
			bool leftWalkable = IsWalkable(left, obstacles) || left == goal;
			bool rightWalkable = IsWalkable(right, obstacles) || right == goal;

			if (upWalkable)
				walkableNeighbors.Add(up);
			if (leftWalkable)
				walkableNeighbors.Add(left);
			if (downWalkable)
				walkableNeighbors.Add(down);
			if (rightWalkable)
				walkableNeighbors.Add(right);

			// From (2,2), the diagonal (3,3) is offered only if (2,3) and (3,2) are passable, so
			// paths never cut a blocked corner.
			if (upWalkable && rightWalkable)
			{
				Vector2 cor = new Vector2(coor.x + 1, coor.y + 1);
				if (IsWalkable(cor, obstacles) || goal == cor)
				{
					walkableNeighbors.Add(cor);
				}
			}
			if (downWalkable && rightWalkable)
			{
				Vector2 cor = new Vector2(coor.x + 1, coor.y - 1);
				if (IsWalkable(cor, obstacles) || goal == cor)
				{
					walkableNeighbors.Add(cor);
				}
			}
			if (downWalkable && leftWalkable)
			{
				Vector2 cor = new Vector2(coor.x - 1, coor.y - 1);
				if (IsWalkable(cor, obstacles) || goal == cor)
				{
					walkableNeighbors.Add(cor);
				}
			}
			if (upWalkable && leftWalkable)
			{
				Vector2 cor = new Vector2(coor.x - 1, coor.y + 1);
				if (IsWalkable(cor, obstacles) || goal == cor)
				{
					walkableNeighbors.Add(cor);
				}
			}

			return walkableNeighbors.ToArray();
		}

		public static bool IsWalkable(Vector2 coor, bool[,] obstacles)
		{
			// Bounds are checked before indexing, so cells off the grid count as blocked rather
			// than throwing.
			if (coor.x < 0 || coor.y < 0 || coor.x >= obstacles.GetLength(0) || coor.y >= obstacles.GetLength(1))
			{
				return false;
			}
			if (obstacles[(int)coor.x, (int)coor.y])
			{
				return false;
			}
			return true;
		}

		public static BreadCrumb RemoveLastBreadCrumb(BreadCrumb origin)
		{
			// removes last bread crumb from list and return new origin
			if (origin == null || origin.next == null)
			{
				return null;
			}
			BreadCrumb previous = origin;
			BreadCrumb current = origin;

			while (current.next != null)
			{
				previous = current;
				current = current.next;
			}

			previous.next = null;

			return origin;
		}
	}
}
