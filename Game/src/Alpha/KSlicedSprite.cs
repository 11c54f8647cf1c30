/*
 * A nine-sliced sprite widget: its Size stretches the middle and keeps the borders.
 */
using UnityEngine;

namespace Alpha
{
	public class KSlicedSprite : KSprite
	{
		/// <summary>
		/// Setting it stretches the sprite to that size (kept until Load when set before).
		/// </summary>
		public override Vector2 Size
		{
			get { return base.Size; }
			set
			{
				_size = value;
				Refresh();
			}
		}

		/// <summary>
		/// Borders as fractions of the sprite: left, bottom, right, top.
		/// </summary>
		public void SetBorder(float left, float bottom, float right, float top)
		{
			((tk2dSlicedSprite)_sprite).SetBorder(left, bottom, right, top);
		}

		public override void Load(string collectionPath, string spriteName)
		{
			if (_sprite == null)
			{
				_sprite = gameObject.AddComponent<tk2dSlicedSprite>();
			}
			base.Load(collectionPath, spriteName);
		}

		protected override void Refresh()
		{
			base.Refresh();
			tk2dSlicedSprite sliced = _sprite as tk2dSlicedSprite;
			if (sliced != null && _size != Vector2.zero)
			{
				sliced.dimensions = _size;
			}
		}
	}
}
