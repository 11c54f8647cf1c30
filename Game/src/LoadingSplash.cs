/*
 * The splash shown while the game starts: a full-screen background with a "loading" line; Destroy
 * removes it.
 */
using Alpha;
using UnityEngine;

public class LoadingSplash : MonoBehaviour
{
	public void Show()
	{
		var back = new GameObject("Back").AddComponent<KSprite>();
		back.transform.parent = transform;
		back.transform.position = new Vector3(DScreen.Center.x, DScreen.Center.y, 0f);
		back.Color = Palette.DarkBack;
		back.Load("Atlases/Gameplay/Gameplay", "Rect");
		back.Size = DScreen.Size;

		var text = new GameObject("Text").AddComponent<KText>();
		text.transform.parent = transform;
		text.FontPath = "Fonts/PT_Sans-Regular";
		text.FontSize = 40;
		text.Color = Color.white;
		text.Text = LangLibrary.GetText("Splash.Loading");
		text.Load();
		text.transform.position = new Vector3(DScreen.Center.x, DScreen.Center.y, -1f);
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}
}
