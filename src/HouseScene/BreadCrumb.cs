/*
 * Search node for grid pathfinding: a cell coordinate, a link to the next node toward where the
 * search began, open/closed set flags and integer scores. Equality and hashing use the coordinate
 * only, and CompareTo compares g_score alone, so f_score is stored but not consulted when ordering
 * nodes.
 */
using System;
using UnityEngine;

namespace HouseScene
{
    public class BreadCrumb : IComparable<BreadCrumb>
    {
        public Vector2 coordinates;
        public BreadCrumb next;
        public bool inClosedSet;
        public bool inOpenSet;

        /// <summary>
        /// Both scores start at int.MaxValue so that any computed cost is lower; the search
        /// overwrites them when it first reaches the node.
        /// </summary>
        public int g_score = int.MaxValue; // The distance to the start
        public int f_score = int.MaxValue; // The distance to the Goal + g_score

        public BreadCrumb(Vector2 position)
        {
            coordinates = position;
        }

        public BreadCrumb(Vector2 position, BreadCrumb parent)
        {
            coordinates = position;
            next = parent;
        }


        public override bool Equals(object obj)
        {
            return obj is BreadCrumb && ((BreadCrumb)obj).coordinates == coordinates;
        }
        public bool Equals(BreadCrumb breadcrumb)
        {
            return breadcrumb.coordinates == coordinates;
        }
        public override int GetHashCode()
        {
            return coordinates.GetHashCode();
        }

        public int CompareTo(BreadCrumb other)
        {
            return g_score.CompareTo(other.g_score);
        }

        public override string ToString()
        {
            if (next != null)
            {
                return coordinates.ToString() + " -> " + next.coordinates.ToString();
            }

            return coordinates.ToString();
        }
    }
}
