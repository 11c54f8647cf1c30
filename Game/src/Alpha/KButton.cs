/*
 * Base of the buttons: a background, an optional text label, and OnPressed raised on a tap (with
 * the click sound) unless locked or touch is off.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;

namespace Alpha
{
	public class KButton : KGUI
	{
		/// <summary>
		/// Sound every button plays when pressed.
		/// </summary>
		public static AudioClip ClickDefaultSfx;

		public event EventHandler OnPressed;

		protected KSprite _background;

		private KText _label;
		private BoxCollider2D _collider;
		private string _text;
		private Color _normalColor = Color.white;
		private bool _pressed;

		/// <summary>
		/// Collection and sprite of the button's background.
		/// </summary>
		public string CollectionPath { get; set; }

		public string NormalSpritePath { get; set; }

		public Color NormalColor
		{
			get { return _normalColor; }
			set
			{
				_normalColor = value;
				Refresh();
			}
		}

		/// <summary>
		/// Background colour while pressed; unset (clear) keeps NormalColor.
		/// </summary>
		public Color PressedColor { get; set; }

		public string FontPath { get; set; }

		public int FontSize { get; set; } = 32;

		public Color TextColor { get; set; } = Color.white;

		/// <summary>
		/// Set before Load, it gives the button a label.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				_text = value;
				if (_label != null)
				{
					_label.Text = value;
				}
			}
		}

		/// <summary>
		/// The text label; null before Load or when the button has no text.
		/// </summary>
		public KText Label
		{
			get { return _label; }
		}

		/// <summary>
		/// True between LockInterface and UnlockInterface: taps are ignored.
		/// </summary>
		public bool Locked { get; private set; }

		/// <summary>
		/// The size set, or else the background's.
		/// </summary>
		public override Vector2 Size
		{
			get { return _size != Vector2.zero || _background == null ? _size : _background.Size; }
			set
			{
				_size = value;
				Refresh();
			}
		}

		public virtual void LockInterface()
		{
			Locked = true;
		}

		public virtual void UnlockInterface()
		{
			Locked = false;
		}

		public override void Load()
		{
			_background = CreateBackground();
			if (_text != null)
			{
				_label = AddPart<KText>("Label");
				_label.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				_label.FontPath = FontPath;
				_label.FontSize = FontSize;
				_label.Text = _text;
			}
			_collider = gameObject.AddComponent<BoxCollider2D>();
			TapGesture tap = gameObject.AddComponent<TapGesture>();
			tap.Tapped += delegate { Press(); };
			tap.StateChanged += (sender, args) =>
			{
				_pressed = args.State == Gesture.GestureState.Began || args.State == Gesture.GestureState.Changed;
				Refresh();
			};
			Refresh();
		}

		/// <summary>
		/// The background drawn behind the label, on the button's own object; none by default.
		/// </summary>
		protected virtual KSprite CreateBackground()
		{
			return null;
		}

		/// <summary>
		/// Handles a tap: plays ClickDefaultSfx and raises OnPressed, unless locked or behind a
		/// dialog. While touch is off (SceneController.TouchEnabled) no tap arrives at all.
		/// </summary>
		protected virtual void Press()
		{
			if (Locked || !SceneController.Instance.DialogsPool.TapReaches(this))
			{
				return;
			}
			SoundManager.Instance.PlaySfx(ClickDefaultSfx);
			EventHandler handler = OnPressed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		protected override void Refresh()
		{
			if (_background != null)
			{
				// The background shares the button's object, so it takes the button's alpha here.
				Color color = _pressed && PressedColor.a > 0f ? PressedColor : _normalColor;
				color.a *= _color.a;
				_background.SortingOrder = SortingOrder;
				_background.Color = color;
				if (_size != Vector2.zero)
				{
					_background.Size = _size;
				}
			}
			if (_label != null)
			{
				_label.SortingOrder = SortingOrder;
				_label.Color = TextColor;
			}
			if (_collider != null)
			{
				_collider.size = Size;
			}
		}
	}
}
