/*
 * Moves a tappable plane down and to the left each frame, at FlySpeed units per second
 * horizontally and half that vertically, and destroys it once it is 200 units left of the screen's
 * zero point.
 */
using TouchScript.Gestures;
using UnityEngine;

[RequireComponent(typeof(TapGesture))]
public class AdsPlane : MonoBehaviour
{
	public TapGesture TapGesture;
	public float FlySpeed = 2;
	
	private void Awake()
	{
		if (TapGesture == null)
			TapGesture = gameObject.GetComponent<TapGesture>();
	}

	private void Update()
	{
		if (transform.localPosition.x < DScreen.ZeroPoint.x - 200)
		{
			Destroy(gameObject);
			return;
		}
		
		transform.Translate(-Time.deltaTime * FlySpeed, -Time.deltaTime / 2 * FlySpeed, 0);
	}
}
