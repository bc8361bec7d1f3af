using System;
using System.Collections.Generic;

namespace HouseScene
{
    /// <summary>
    /// Binary heap that gives its smallest item first.
    /// </summary>
    public class MinHeap<T> where T : IComparable<T>
    {
        private List<T> items;

        public MinHeap(int capacity)
        {
            items = new List<T>(capacity);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public void Add(T item)
        {
            items.Add(item);
            // Sift up: the item climbs while smaller than its parent.
            int i = items.Count - 1;
            while (i > 0 && items[i].CompareTo(items[(i - 1) / 2]) < 0)
            {
                Swap(i, (i - 1) / 2);
                i = (i - 1) / 2;
            }
        }

        public T ExtractFirst()
        {
            T first = items[0];
            int last = items.Count - 1;
            items[0] = items[last];
            items.RemoveAt(last);
            // Sift down: the moved item sinks below its smaller child while larger than it.
            int i = 0;
            while (true)
            {
                int smallest = i;
                int left = 2 * i + 1;
                int right = left + 1;
                if (left < items.Count && items[left].CompareTo(items[smallest]) < 0)
                    smallest = left;
                if (right < items.Count && items[right].CompareTo(items[smallest]) < 0)
                    smallest = right;
                if (smallest == i)
                    break;
                Swap(i, smallest);
                i = smallest;
            }
            return first;
        }

        private void Swap(int a, int b)
        {
            T temp = items[a];
            items[a] = items[b];
            items[b] = temp;
        }
    }
}
