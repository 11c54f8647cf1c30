/*
 * A plain rectangle button with a text label, DEFAULT_SIZE by default.
 */
using UnityEngine;

namespace Alpha
{
	public class KSimpleButton : KSlicedButton
	{
		public static readonly Vector2 DEFAULT_SIZE = new Vector2(300, 90);

		public override void Load()
		{
			if (Size == Vector2.zero)
			{
				Size = DEFAULT_SIZE;
			}
			base.Load();
		}
	}
}
