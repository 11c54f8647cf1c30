/*
 * A carousel of widgets: the selected one in the middle, the others DistanceStep apart and
 * ScaleStep smaller per step, scrolled one step by tapping the side colliders.
 */
using System;
using System.Collections.Generic;
using TouchScript.Gestures;
using Tween;
using UnityEngine;

namespace Alpha
{
	public class CarrouselMenu : KGUI
	{
		public enum ScrollOrientation
		{
			Horizontal,
			Vertical
		}

		public enum ScrollStyle
		{
			/// <summary>
			/// The items lie on a straight line and stop at both ends.
			/// </summary>
			Linear,
			/// <summary>
			/// The items wrap around.
			/// </summary>
			Round
		}

		/// <summary>
		/// Tag of the tweens that move the items, so a new scroll replaces the running one.
		/// </summary>
		private const int ScrollTag = 0x5C01;

		private const float ScrollTime = 0.2f;

		/// <summary>
		/// The items, in order.
		/// </summary>
		protected List<KGUI> _items = new List<KGUI>();

		public ScrollOrientation Orientation { get; set; }

		public ScrollStyle Style { get; set; }

		/// <summary>
		/// Distance between neighbouring items.
		/// </summary>
		public float DistanceStep { get; set; }

		/// <summary>
		/// How much smaller an item gets per step away from the selection; at scale 0 it is hidden.
		/// </summary>
		public float ScaleStep { get; set; }

		/// <summary>
		/// How much of the scale loss an item also loses in opacity.
		/// </summary>
		public float ScaleToAlpha { get; set; }

		/// <summary>
		/// Z distance per step away from the selection.
		/// </summary>
		public float ChildsZMargin { get; set; }

		/// <summary>
		/// Size of the area the side colliders share, half each.
		/// </summary>
		public Vector2 ColliderSize { get; set; }

		/// <summary>
		/// False: the carousel ignores input.
		/// </summary>
		public bool UserInteractive { get; set; } = true;

		/// <summary>
		/// Tapping it scrolls one step back (left or up); created by Load.
		/// </summary>
		public BoxCollider2D LeftCollider { get; private set; }

		/// <summary>
		/// Tapping it scrolls one step forward (right or down); created by Load.
		/// </summary>
		public BoxCollider2D RightCollider { get; private set; }

		/// <summary>
		/// Index of the selected item.
		/// </summary>
		public int Selection { get; private set; }

		public override void Load()
		{
			LeftCollider = CreateSide("Left", -1);
			RightCollider = CreateSide("Right", 1);
			CorrectSelection();
		}

		/// <summary>
		/// Selects the item; Round wraps the index around, Linear stops at the ends.
		/// </summary>
		public void SetSelection(int index)
		{
			int count = _items.Count;
			if (count == 0)
			{
				Selection = 0;
			}
			else if (Style == ScrollStyle.Round)
			{
				Selection = (index % count + count) % count;
			}
			else
			{
				Selection = Math.Max(0, Math.Min(index, count - 1));
			}
		}

		/// <summary>
		/// Moves the items to where the selection puts them.
		/// </summary>
		public void CorrectSelection()
		{
			Place(false);
		}

		private BoxCollider2D CreateSide(string name, int direction)
		{
			TapGesture tap = AddPart<TapGesture>(name);
			bool horizontal = Orientation == ScrollOrientation.Horizontal;
			Vector2 size = horizontal ? new Vector2(ColliderSize.x / 2f, ColliderSize.y) : new Vector2(ColliderSize.x, ColliderSize.y / 2f);
			tap.transform.localPosition = horizontal ? new Vector3(direction * size.x / 2f, 0f, 0f) : new Vector3(0f, -direction * size.y / 2f, 0f);
			BoxCollider2D side = tap.gameObject.AddComponent<BoxCollider2D>();
			side.size = size;
			tap.Tapped += delegate
			{
				if (UserInteractive && SceneController.Instance.DialogsPool.TapReaches(this))
				{
					SetSelection(Selection + direction);
					Place(true);
				}
			};
			return side;
		}

		/// <summary>
		/// Places, scales (and with ScaleToAlpha fades) each item by its steps from the selection,
		/// at once or with a short tween.
		/// </summary>
		private void Place(bool animate)
		{
			int count = _items.Count;
			for (int i = 0; i < count; i++)
			{
				int step = i - Selection;
				if (Style == ScrollStyle.Round)
				{
					step = (step % count + count) % count;
					if (step > count / 2)
					{
						step -= count;
					}
				}
				float scale = Math.Max(0f, 1f - Math.Abs(step) * ScaleStep);
				float z = Math.Abs(step) * ChildsZMargin;
				Vector3 position = Orientation == ScrollOrientation.Horizontal ? new Vector3(step * DistanceStep, 0f, z) : new Vector3(0f, -step * DistanceStep, z);
				KGUI item = _items[i];
				item.Visible = scale > 0f;
				if (ScaleToAlpha > 0f)
				{
					Color color = item.Color;
					color.a = 1f - (1f - scale) * ScaleToAlpha;
					item.Color = color;
				}
				item.StopAction(ScrollTag);
				if (animate)
				{
					BaseTween move = new Union(new PositionTo(position, ScrollTime), new ScaleTo(new Vector3(scale, scale, 1f), ScrollTime));
					move.Tag = ScrollTag;
					item.RunAction(move);
				}
				else
				{
					item.transform.localPosition = position;
					item.transform.localScale = new Vector3(scale, scale, 1f);
				}
			}
		}
	}
}
