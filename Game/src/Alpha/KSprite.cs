/*
 * A sprite widget: one sprite of a tk2d collection, with its colour and an inner scale.
 */
using UnityEngine;

namespace Alpha
{
	public class KSprite : KGUI
	{
		protected tk2dBaseSprite _sprite;

		/// <summary>
		/// The tk2d sprite drawn by this widget; null before Load.
		/// </summary>
		public tk2dBaseSprite Sprite
		{
			get { return _sprite; }
		}

		/// <summary>
		/// The sprite's drawn size once loaded.
		/// </summary>
		public override Vector2 Size
		{
			get { return _sprite != null ? _sprite.Size : _size; }
		}

		public virtual void Load(string collectionPath, string spriteName)
		{
			if (_sprite == null)
			{
				_sprite = gameObject.AddComponent<tk2dSprite>();
			}
			_sprite.SetSprite(collectionPath, spriteName);
			Refresh();
		}

		/// <summary>
		/// Scales the drawn sprite inside the widget, leaving the widget's own transform alone.
		/// </summary>
		public void SetInnerScale(float x, float y)
		{
			_sprite.scale = new Vector3(x, y, 1f);
		}

		protected override void Refresh()
		{
			if (_sprite != null)
			{
				_sprite.color = Drawn(_color);
				_sprite.SortingOrder = SortingOrder;
			}
		}
	}
}
