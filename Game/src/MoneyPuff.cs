/*
 * Icons of a reward (advices or coins) that fly from one point to another, then call back.
 */
using Alpha;
using Tween;
using UnityEngine;

public class MoneyPuff : MonoBehaviour
{
	public enum Types
	{
		Advices,
		Coins
	}

	/// <summary>
	/// At most this many icons fly, whatever the amount.
	/// </summary>
	private const int MAX_ICONS = 10;

	/// <summary>
	/// Flies amount icons of the type from from to to, starting after delay; onComplete is called
	/// when the last has arrived. layer is the render layer of the icons.
	/// </summary>
	public static void Show(Types type, int amount, Vector3 from, Vector3 to, float delay, System.Action onComplete = null, int layer = 0)
	{
		var puff = new GameObject("MoneyPuff").AddComponent<MoneyPuff>();
		puff.gameObject.layer = layer;
		int icons = System.Math.Max(1, System.Math.Min(amount, MAX_ICONS));
		for (int i = 0; i < icons; i++)
		{
			var icon = new GameObject("Icon").AddComponent<KSprite>();
			icon.transform.parent = puff.transform;
			icon.transform.position = from;
			icon.Layer = layer;
			icon.Load("Atlases/Gameplay/Gameplay", type == Types.Coins ? "Gem" : "ConsulIcon");
			icon.Visible = false;
			bool last = i == icons - 1;
			icon.RunAction(new Sequence(
				new Delay(delay + i * 0.08f),
				new InvokeDelegate(target =>
				{
					icon.Visible = true;
					SoundManager.Instance.PlaySfx(Audio.MoneyPuff, true);
				}),
				new EaseSinIn(new PositionTo(to, 0.6f, Space.World)),
				new InvokeDelegate(target =>
				{
					if (!last)
					{
						Destroy(icon.gameObject);
						return;
					}
					Destroy(puff.gameObject);
					if (onComplete != null)
						onComplete();
				})));
		}
	}
}
