/*
 * Base of the dialogs: a background and parts (_targets) that animate in and out, a close handler,
 * and the back key's default answer.
 */
using System.Collections.Generic;
using Tween;
using UnityEngine;

namespace Alpha
{
	public abstract class BaseAnimationDialog : MonoBehaviour
	{
		/// <summary>
		/// Tags of the dialog's own tweens (the parts' moves, and the wait for their end), so a new
		/// animation replaces the running one and leaves the parts' other tweens alone.
		/// </summary>
		private const int AnimationTag = 0x0D1A;
		private const int FinishTag = 0x0D1B;

		private const float FadeTime = 0.2f;
		private const float PopDelay = 0.1f;

		/// <summary>
		/// Called with the answer when the dialog closes. A field, not an event, so subclasses can
		/// call it; Load registers the dialog's own close on it.
		/// </summary>
		public DialogHandler OnCloseHandler;

		/// <summary>
		/// The parts that animate in and out; the flag marks the ones that pop in on their own
		/// (scale from zero to full size), the others fade in.
		/// </summary>
		protected Dictionary<ITarget, bool> _targets;

		protected KSlicedSprite _back;

		protected StackPanel _panel;

		/// <summary>
		/// Played when the dialog opens; none when null.
		/// </summary>
		protected AudioClip openSfx;

		/// <summary>
		/// Alpha of each part when fully shown: taken before the first animation, and again when an
		/// opened dialog animates out (its parts may have changed meanwhile).
		/// </summary>
		private Dictionary<ITarget, float> _shownLook;

		private bool _opened;
		private bool _closed;

		/// <summary>
		/// Raised when AnimateIn has finished.
		/// </summary>
		public event System.Action OnOpened;

		/// <summary>
		/// Raised when the dialog has animated out and is about to be destroyed.
		/// </summary>
		public event System.Action OnClosed;

		/// <summary>
		/// Raised when the dialog has animated out with CloseBehavior.TemoraryHide.
		/// </summary>
		public event System.Action OnHided;

		/// <summary>
		/// The answer given when the dialog is closed without a choice (the back key).
		/// </summary>
		public DialogResult DefaultCloseAnswer { get; set; }

		public virtual Vector2 Size { get; set; }

		/// <summary>
		/// What the back key does while this dialog is on top; null does nothing. By default it
		/// closes with DefaultCloseAnswer.
		/// </summary>
		public virtual System.Action OnBackButtonPressed
		{
			get { return () => InvokeClosing(DefaultCloseAnswer); }
		}

		/// <summary>
		/// Subclasses build their parts, then call this last. Closing comes first on
		/// OnCloseHandler, ahead of the callbacks attached after Load.
		/// </summary>
		public virtual void Load()
		{
			OnCloseHandler += Close;
		}

		/// <summary>
		/// Fades the background and the parts in (popping the flagged ones), plays openSfx, then
		/// raises OnOpened. Touch is off meanwhile.
		/// </summary>
		public void AnimateIn()
		{
			SceneController.Instance.TouchEnabled = false;
			SoundManager.Instance.PlaySfx(openSfx);
			foreach (KeyValuePair<ITarget, float> part in ShownLook)
			{
				if (Pops(part.Key))
				{
					part.Key.Scale = Vector3.zero;
					Run(part.Key, new Sequence(new Delay(PopDelay), new EaseBackOut(new ScaleTo(1f, FadeTime))));
				}
				else
				{
					Color color = part.Key.Color;
					color.a = 0f;
					part.Key.Color = color;
					Run(part.Key, new OpacityTo(part.Value, FadeTime));
				}
			}
			Then(PopDelay + FadeTime, () =>
			{
				_opened = true;
				Raise(OnOpened);
			});
		}

		/// <summary>
		/// Fades (or shrinks) everything out, then either hides the dialog and raises OnHided
		/// (TemoraryHide) or raises OnClosed and destroys it. Once closed, it does nothing more.
		/// </summary>
		public void AnimateOut(CloseBehavior behavior)
		{
			if (_closed)
			{
				return;
			}
			_closed = behavior == CloseBehavior.Destroy;
			if (_opened)
			{
				_opened = false;
				_shownLook = null;
			}
			SceneController.Instance.TouchEnabled = false;
			foreach (KeyValuePair<ITarget, float> part in ShownLook)
			{
				Run(part.Key, Pops(part.Key) ? (BaseTween)new EaseBackIn(new ScaleTo(0f, FadeTime)) : new OpacityTo(0f, FadeTime));
			}
			Then(FadeTime, () =>
			{
				if (behavior == CloseBehavior.TemoraryHide)
				{
					gameObject.SetActive(false);
					Raise(OnHided);
				}
				else
				{
					Raise(OnClosed);
					Destroy(gameObject);
				}
			});
		}

		/// <summary>
		/// Closes the dialog with the given answer through OnCloseHandler.
		/// </summary>
		public void InvokeClosing(DialogResult result)
		{
			if (OnCloseHandler != null)
			{
				OnCloseHandler(result);
			}
		}

		/// <summary>
		/// The dialog's own close: the callbacks of this call still run, later calls do nothing.
		/// </summary>
		private void Close(DialogResult result)
		{
			OnCloseHandler = delegate { };
			AnimateOut(CloseBehavior.Destroy);
		}

		private Dictionary<ITarget, float> ShownLook
		{
			get
			{
				if (_shownLook == null)
				{
					_shownLook = new Dictionary<ITarget, float>();
					if (_back != null)
					{
						_shownLook[_back] = _back.Color.a;
					}
					if (_targets != null)
					{
						foreach (ITarget part in _targets.Keys)
						{
							_shownLook[part] = part.Color.a;
						}
					}
				}
				return _shownLook;
			}
		}

		private bool Pops(ITarget part)
		{
			bool pops;
			return _targets != null && _targets.TryGetValue(part, out pops) && pops;
		}

		private static void Run(ITarget part, BaseTween tween, int tag = AnimationTag)
		{
			tween.Tag = tag;
			ActionManager actions = SceneController.Instance.ActionManager;
			actions.RemoveAction(part, tag);
			actions.AddAction(part, tween);
		}

		/// <summary>
		/// After the animation (timed on the background with the same clock): touch back on, then
		/// the follow-up.
		/// </summary>
		private void Then(float delay, System.Action done)
		{
			System.Action finish = () =>
			{
				SceneController.Instance.TouchEnabled = true;
				done();
			};
			if (_back == null)
			{
				finish();
				return;
			}
			Run(_back, new Sequence(new Delay(delay), new InvokeAction(finish)), FinishTag);
		}

		private static void Raise(System.Action handler)
		{
			if (handler != null)
			{
				handler();
			}
		}
	}
}
