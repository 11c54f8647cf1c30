/*
 * A widget that stacks its children vertically or horizontally, Offset apart and Margin in from
 * its edges, and takes their total as its Size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alpha
{
	public class StackPanel : KGUI
	{
		private readonly List<KGUI> _items = new List<KGUI>();

		/// <summary>
		/// Gap between neighbouring children.
		/// </summary>
		public int Offset { get; set; }

		/// <summary>
		/// Space between the children and the panel's edges.
		/// </summary>
		public int Margin { get; set; }

		/// <summary>
		/// False stacks from top to bottom, true from left to right.
		/// </summary>
		public bool Horizontal { get; set; }

		/// <summary>
		/// Puts the child in the panel, on the panel's layer and sorting order; Sort places it.
		/// </summary>
		public void AddChild(KGUI child)
		{
			child.transform.SetParent(transform, false);
			child.Layer = Layer;
			child.SortingOrder = SortingOrder;
			_items.Add(child);
		}

		/// <summary>
		/// Places the children in order, centred on the panel, and sets Size. Each child keeps its z.
		/// </summary>
		public void Sort()
		{
			_items.RemoveAll(item => item == null);
			float length = Offset * Math.Max(0, _items.Count - 1), breadth = 0f;
			foreach (KGUI item in _items)
			{
				length += Horizontal ? item.Size.x : item.Size.y;
				breadth = Math.Max(breadth, Horizontal ? item.Size.y : item.Size.x);
			}
			_size = Horizontal ? new Vector2(length, breadth) : new Vector2(breadth, length);
			_size += new Vector2(Margin * 2, Margin * 2);
			// The cursor runs from the left edge rightwards, or from the top edge downwards.
			float cursor = -length / 2f;
			foreach (KGUI item in _items)
			{
				float extent = Horizontal ? item.Size.x : item.Size.y;
				float centre = cursor + extent / 2f;
				float z = item.transform.localPosition.z;
				item.transform.localPosition = Horizontal ? new Vector3(centre, 0f, z) : new Vector3(0f, -centre, z);
				cursor += extent + Offset;
			}
		}

		public KGUI First()
		{
			return _items.Count > 0 ? _items[0] : null;
		}

		public KGUI Last()
		{
			return _items.Count > 0 ? _items[_items.Count - 1] : null;
		}
	}
}
