/*
 * A shine that sweeps over a button through a mask every RepeatTime seconds.
 */
using System.Collections;
using Alpha;
using Tween;
using UnityEngine;

public class VipButtonAnimation : MonoBehaviour
{
	[SerializeField]
	private GameObject _mask;

	private KSprite _shine;

	private bool _started;

	/// <summary>
	/// The area the shine shows through, scaled to the button; made if the prefab has none.
	/// </summary>
	public GameObject Mask
	{
		get
		{
			if (_mask == null)
			{
				_mask = new GameObject("Mask");
				_mask.transform.parent = transform;
				_mask.transform.localPosition = Vector3.zero;
			}
			return _mask;
		}
	}

	public int Layer { get; set; }

	/// <summary>
	/// Sorting order of the shine.
	/// </summary>
	public int Order { get; set; }

	/// <summary>
	/// Seconds between two sweeps.
	/// </summary>
	public float RepeatTime { get; set; }

	/// <summary>
	/// Starts the sweeps; later calls (the engine's own among them) change nothing.
	/// </summary>
	public void Start()
	{
		if (_started)
			return;
		_started = true;
		_shine = new GameObject("Shine").AddComponent<KSprite>();
		_shine.transform.parent = Mask.transform;
		_shine.Color = Palette.VipHighlight;
		_shine.Load("Atlases/Gameplay/Gameplay", "Shine");
		_shine.Visible = false;
		StartCoroutine(Sweep());
	}

	/// <summary>
	/// The shine crosses the mask from its left edge to its right one, then waits RepeatTime.
	/// Layer and order are read at each sweep, so they may be set after Start.
	/// </summary>
	private IEnumerator Sweep()
	{
		while (true)
		{
			yield return null;
			Mask.layer = Layer;
			_shine.Layer = Layer;
			_shine.SortingOrder = Order;
			_shine.transform.localPosition = new Vector3(-50f, 0f, -0.1f);
			_shine.Visible = true;
			_shine.RunAction(new Sequence(
				new PositionTo(50f, 0f, -0.1f, 0.6f),
				new InvokeDelegate(target => _shine.Visible = false)));
			yield return new WaitForSeconds(0.6f + RepeatTime);
		}
	}
}
