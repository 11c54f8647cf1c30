/*
 * A burst of confetti that explodes after a delay, falls, fades and removes itself.
 */
using System.Collections;
using Alpha;
using Tween;
using UnityEngine;

public class Confetti : MonoBehaviour
{
	private const int PIECES = 40;

	private const float FALL_TIME = 2f;

	private static readonly Color[] COLORS = { Palette.Yellow, Palette.Red, Palette.ButtonBlue, Palette.GreenLight, Palette.Violet };

	public void Explode(float delay)
	{
		StartCoroutine(Burst(delay));
	}

	/// <summary>
	/// The pieces scatter from the centre, drift down and fade; the object goes when they have.
	/// </summary>
	private IEnumerator Burst(float delay)
	{
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < PIECES; i++)
		{
			var piece = new GameObject("Piece").AddComponent<KSprite>();
			piece.transform.parent = transform;
			piece.transform.localPosition = Vector3.zero;
			piece.gameObject.layer = gameObject.layer;
			piece.Color = COLORS[i % COLORS.Length];
			piece.Load("Atlases/Gameplay/Gameplay", "Rect");
			piece.Scale = new Vector3(0.2f, 0.3f, 1f);
			piece.Rotation = new Vector3(0f, 0f, Random.Range(0f, 360f));
			var burst = new Vector3(Random.Range(-300f, 300f), Random.Range(0f, 250f), 0f);
			piece.RunAction(new Sequence(
				new EaseExponentialOut(new PositionBy(burst, 0.4f)),
				new Union(new PositionBy(0f, -Random.Range(400f, 700f), FALL_TIME), new OpacityTo(0f, FALL_TIME))));
		}
		Destroy(gameObject, 0.4f + FALL_TIME);
	}
}
