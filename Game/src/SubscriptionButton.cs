/*
 * The subscription dialog's plan button: a sliced button with a price label and a waiting
 * indicator shown while locked.
 */
using Alpha;
using UnityEngine;

public class SubscriptionButton : KSlicedButton
{
	private UIWaitingIndicator _indicator;

	/// <summary>
	/// Where the waiting indicator sits, relative to the button.
	/// </summary>
	public Vector3 IndicatorOffset { get; set; }

	public override void LockInterface()
	{
		base.LockInterface();
		if (_indicator == null)
		{
			_indicator = AddPart<UIWaitingIndicator>("Waiting");
			_indicator.transform.localPosition = IndicatorOffset;
			_indicator.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			_indicator.SortingOrder = SortingOrder;
			_indicator.Color = TextColor;
		}
	}

	public override void UnlockInterface()
	{
		base.UnlockInterface();
		if (_indicator != null)
		{
			Destroy(_indicator.gameObject);
			_indicator = null;
		}
	}
}
