/*
 * The settings page's music and sound switches, stored on the player and applied to the
 * SoundManager.
 */
using System;
using Alpha;
using UnityEngine;

public class AudioControl : KGUI
{
	private static readonly Vector2 ButtonSize = new Vector2(250f, 90f);
	private const float Gap = 20f;

	private float _depth;
	private KSlicedButton _music;
	private KSlicedButton _sfx;

	/// <summary>
	/// Creates the control on a new object; depth is the z of its parts. Load builds it.
	/// </summary>
	public static AudioControl Create(float depth)
	{
		AudioControl control = new GameObject("AudioControl").AddComponent<AudioControl>();
		control._depth = depth;
		return control;
	}

	/// <summary>
	/// The two switches side by side, music on the left.
	/// </summary>
	public override void Load()
	{
		_music = CreateSwitch("Music", -1f, delegate
		{
			Player.Instance.MusicEnabled = !Player.Instance.MusicEnabled;
			SoundManager.Instance.MuteMusic = !Player.Instance.MusicEnabled;
		});
		_sfx = CreateSwitch("Sfx", 1f, delegate
		{
			Player.Instance.SfxEnabled = !Player.Instance.SfxEnabled;
			SoundManager.Instance.MuteSfx = !Player.Instance.SfxEnabled;
		});
		_size = new Vector2(ButtonSize.x * 2f + Gap, ButtonSize.y);
		UpdateText();
	}

	/// <summary>
	/// Re-reads the labels in the current language, with each switch's state.
	/// </summary>
	public void UpdateText()
	{
		_music.Text = SwitchText("Settings.Music", Player.Instance.MusicEnabled);
		_sfx.Text = SwitchText("Settings.Sound", Player.Instance.SfxEnabled);
	}

	private KSlicedButton CreateSwitch(string name, float side, Action toggle)
	{
		KSlicedButton button = AddPart<KSlicedButton>(name);
		button.transform.localPosition = new Vector3(side * (ButtonSize.x + Gap) / 2f, 0f, _depth);
		button.FontPath = "Fonts/PT_Sans-Regular";
		button.FontSize = 30;
		button.Text = string.Empty;
		button.NormalColor = Palette.ButtonDark;
		button.TextColor = Color.white;
		button.Load();
		button.Size = ButtonSize;
		button.OnPressed += delegate
		{
			toggle();
			Player.Instance.SaveToFile();
			UpdateText();
		};
		return button;
	}

	private static string SwitchText(string key, bool on)
	{
		return string.Format("{0}: {1}", LangLibrary.GetText(key), LangLibrary.GetText(on ? "Settings.On" : "Settings.Off")).ToLower();
	}
}
