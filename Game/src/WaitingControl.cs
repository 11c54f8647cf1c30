/*
 * A dimmed waiting panel with an indicator that fades in and out, then calls back.
 */
using Alpha;
using Tween;
using UnityEngine;

public class WaitingControl : KGUI
{
	/// <summary>
	/// Builds the panel of Size on Layer, hidden until Show.
	/// </summary>
	public override void Load()
	{
		var back = AddPart<KSlicedSprite>("Back");
		back.Color = Palette.DarkBack.SetOpacity(0.85f);
		back.Load("Atlases/Gameplay/Gameplay", "DialogBack");
		back.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);
		back.Size = Size;

		var indicator = AddPart<UIWaitingIndicator>("Indicator");
		indicator.transform.localPosition = new Vector3(0f, 0f, -1f);
		indicator.LayerId = Layer;
		indicator.SortingOrder = 1;

		Color = Color.SetOpacity(0f);
	}

	public void Show(System.Action onShown)
	{
		StopAllActions();
		RunAction(new Sequence(new OpacityTo(1f, 0.25f), new InvokeAction(onShown)));
	}

	/// <summary>
	/// Animates out, calls onClosed and destroys the control.
	/// </summary>
	public void Close(System.Action onClosed)
	{
		StopAllActions();
		RunAction(new Sequence(new OpacityTo(0f, 0.25f), new InvokeAction(onClosed), new DestroyObject(gameObject)));
	}
}
