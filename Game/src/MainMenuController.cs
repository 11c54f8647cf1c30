/*
 * The main menu scene's root: it shows one page at a time and passes the back key to the top
 * dialog or the page.
 */
using Alpha;
using Tween;
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
	/// <summary>
	/// The page on screen.
	/// </summary>
	public MMPage CurrentPage { get; private set; }

	private void Awake()
	{
		SoundManager.Instance.PlayMusic(Audio.MainMenuBgm);
		// BackButtonHelper gives the key to the top dialog first.
		BackButtonHelper.Instance.Capture(this, () => CurrentPage.OnBackButtonPressed(this));
		SwithToPage(MainMenuPages.General);
	}

	private void OnDestroy()
	{
		BackButtonHelper.Instance.Free(this);
	}

	/// <summary>
	/// Replaces the page on screen: the new one slides in from the right with touch off, then
	/// gets OnEnterTransitionComplete. The quest button shows on the general page only.
	/// </summary>
	public void SwithToPage(MainMenuPages page)
	{
		SceneController.Instance.TouchEnabled = false;
		if (CurrentPage != null)
			Destroy(CurrentPage.gameObject);

		var go = new GameObject(page.ToString());
		go.transform.parent = transform;
		switch (page)
		{
			case MainMenuPages.Options:
				CurrentPage = go.AddComponent<MMOptionsPage>();
				break;
			case MainMenuPages.Statistic:
				CurrentPage = go.AddComponent<MMStatisticPage>();
				break;
			default:
				CurrentPage = go.AddComponent<MMGeneralPage>();
				break;
		}
		CurrentPage.Load(this);

		if (page == MainMenuPages.General)
			QuestControl.Instance.TryShow(true);
		else
			QuestControl.Instance.HideButton(true);

		// The page builds itself in place (some parts take world positions), then moves aside to
		// slide in.
		var entering = CurrentPage;
		entering.transform.localPosition = new Vector3(DScreen.Size.x, 0f, 0f);
		entering.RunAction(new Sequence(
			new EaseExponentialOut(new PositionTo(Vector3.zero, 0.3f)),
			new InvokeDelegate(target => entering.OnEnterTransitionComplete(true))));
	}
}
