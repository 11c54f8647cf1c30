/*
 * Ready-made animations of widgets.
 */
using Tween;

public static class Animations
{
	/// <summary>
	/// After delay the target flies up and fades out: onFlyStart is called when it starts,
	/// onComplete when it has gone.
	/// </summary>
	public static void FlyAway(ActionObject target, float delay, System.Action onFlyStart, System.Action onComplete)
	{
		target.RunAction(new Sequence(
			new Delay(delay),
			new InvokeAction(onFlyStart),
			new Union(new EaseSinIn(new PositionBy(0f, 150f, 1f)), new OpacityTo(0f, 1f)),
			new InvokeAction(onComplete)));
	}
}
