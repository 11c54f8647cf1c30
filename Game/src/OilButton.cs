/*
 * The game screen's oil button: the derricks icon with the session's oil build progress under it.
 */
using Alpha;
using UnityEngine;

public class OilButton : KGUI
{
	private KText _progress;

	public override void Load()
	{
		var icon = new GameObject("Icon").AddComponent<KSprite>();
		icon.transform.parent = transform;
		icon.transform.localPosition = Vector3.zero;
		icon.Load("Atlases/Gameplay/Gameplay", "Oil");

		_progress = new GameObject("Progress").AddComponent<KText>();
		_progress.transform.parent = transform;
		_progress.transform.localPosition = new Vector3(0f, -60f, -1f);
		_progress.FontPath = "Fonts/PT_Sans-Regular";
		_progress.FontSize = 30;
		_progress.Color = Palette.TextGold;
		_progress.Load();
		UpdateProgress();
	}

	private void UpdateProgress()
	{
		_progress.Text = GameSession.Current.OilBuildProgress.ToString();
	}

	/// <summary>
	/// Destroys the derricks: the session's oil progress starts again and no payment is pending.
	/// </summary>
	public void DestroyDerricks()
	{
		GameSession.Current.OilBuildProgress = 0;
		GameSession.Current.OilLastPayment = -1;
		UpdateProgress();
	}
}
