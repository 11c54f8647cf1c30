/*
 * A spinning waiting indicator, drawn on layer LayerId in its Color.
 */
using UnityEngine;

namespace Alpha
{
	public class UIWaitingIndicator : KSprite
	{
		/// <summary>
		/// Turns per second, clockwise.
		/// </summary>
		private const float Speed = 1f;

		public int LayerId
		{
			get { return Layer; }
			set { Layer = value; }
		}

		private void Awake()
		{
			if (Sprite == null)
			{
				Load("Atlases/Gameplay/Gameplay", "WaitingIndicator");
			}
		}

		private void Update()
		{
			Vector3 rotation = LocalRotation;
			rotation.z = (rotation.z - 360f * Speed * Time.deltaTime) % 360f;
			LocalRotation = rotation;
		}
	}
}
