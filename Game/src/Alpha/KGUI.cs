/*
 * Base of the UI toolkit's widgets: an ActionObject with a render layer, a sorting order and Load,
 * which builds the widget from its settings.
 */
using UnityEngine;

namespace Alpha
{
	public class KGUI : ActionObject
	{
		private int _sortingOrder;

		/// <summary>
		/// Render layer of the widget's object and everything under it.
		/// </summary>
		public virtual int Layer
		{
			get { return gameObject.layer; }
			set { SetLayer(transform, value); }
		}

		/// <summary>
		/// Sorting order of the widget's renderers.
		/// </summary>
		public virtual int SortingOrder
		{
			get { return _sortingOrder; }
			set
			{
				_sortingOrder = value;
				Refresh();
			}
		}

		/// <summary>
		/// A container's alpha (not a text's or a sprite's, which is their own look) also fades
		/// every widget under it, so fading a panel or a button fades what it holds.
		/// </summary>
		public override Color Color
		{
			get { return _color; }
			set
			{
				_color = value;
				Refresh();
				foreach (Transform child in transform)
				{
					RefreshTree(child);
				}
			}
		}

		/// <summary>
		/// Builds the widget from the settings made before the call.
		/// </summary>
		public virtual void Load()
		{
		}

		/// <summary>
		/// Pushes colour and sorting order to what the widget draws; widgets that draw override it.
		/// </summary>
		protected virtual void Refresh()
		{
		}

		/// <summary>
		/// The colour as drawn: its alpha times the alpha of every container above this one.
		/// </summary>
		protected Color Drawn(Color color)
		{
			for (Transform parent = transform.parent; parent != null; parent = parent.parent)
			{
				foreach (KGUI widget in parent.gameObject.GetComponents<KGUI>())
				{
					if (!(widget is KText) && !(widget is KSprite))
					{
						color.a *= widget._color.a;
					}
				}
			}
			return color;
		}

		/// <summary>
		/// A new child object at the widget's centre, on its layer, carrying a T.
		/// </summary>
		protected T AddPart<T>(string name) where T : Component
		{
			GameObject part = new GameObject(name);
			part.layer = gameObject.layer;
			part.transform.SetParent(transform, false);
			return part.AddComponent<T>();
		}

		private static void SetLayer(Transform node, int layer)
		{
			node.gameObject.layer = layer;
			foreach (Transform child in node)
			{
				SetLayer(child, layer);
			}
		}

		private static void RefreshTree(Transform node)
		{
			foreach (KGUI widget in node.gameObject.GetComponents<KGUI>())
			{
				widget.Refresh();
			}
			foreach (Transform child in node)
			{
				RefreshTree(child);
			}
		}
	}
}
