/*
 * Shows dialogs one at a time in front of the scene, through its own camera, queueing the rest.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alpha
{
	public class DialogsPool : MonoBehaviour
	{
		private readonly List<BaseAnimationDialog> _queue = new List<BaseAnimationDialog>();
		/// <summary>
		/// The dialogs on screen (or hidden for a while), the top one last.
		/// </summary>
		private readonly List<BaseAnimationDialog> _shown = new List<BaseAnimationDialog>();

		/// <summary>
		/// The camera the dialogs are drawn with; active only while a dialog is visible.
		/// </summary>
		public tk2dCamera Camera { get; private set; }

		/// <summary>
		/// True while a dialog is shown or waiting to be.
		/// </summary>
		public bool InAction
		{
			get
			{
				Prune();
				return _shown.Count > 0 || _queue.Count > 0;
			}
		}

		/// <summary>
		/// The dialog on screen; null when none.
		/// </summary>
		public BaseAnimationDialog CurrentDialog
		{
			get
			{
				Prune();
				return _shown.Count > 0 ? _shown[_shown.Count - 1] : null;
			}
		}

		/// <summary>
		/// Whether a tap on the part reaches it: while a dialog is up, only the top dialog's parts
		/// take taps.
		/// </summary>
		public bool TapReaches(Component part)
		{
			BaseAnimationDialog dialog = CurrentDialog;
			return dialog == null || part.transform.IsChildOf(dialog.transform);
		}

		private void Awake()
		{
			GameObject camera = new GameObject("DialogsCamera");
			camera.transform.SetParent(transform, false);
			Camera = camera.AddComponent<tk2dCamera>();
			camera.SetActive(false);
		}

		/// <summary>
		/// Shows the dialog once the ones before it have closed; until then it is hidden.
		/// </summary>
		public void ShowDialog(BaseAnimationDialog dialog)
		{
			dialog.gameObject.SetActive(false);
			_queue.Add(dialog);
			if (CurrentDialog == null)
			{
				ShowNext();
			}
		}

		/// <summary>
		/// Shows the dialog at once, on top of any other.
		/// </summary>
		public void ShowDialogImmediate(BaseAnimationDialog dialog)
		{
			Show(dialog);
		}

		private void ShowNext()
		{
			Prune();
			if (_queue.Count > 0)
			{
				BaseAnimationDialog next = _queue[0];
				_queue.RemoveAt(0);
				Show(next);
			}
		}

		private void Show(BaseAnimationDialog dialog)
		{
			_shown.Add(dialog);
			dialog.OnHided += UpdateCamera;
			dialog.OnClosed += () =>
			{
				_shown.Remove(dialog);
				UpdateCamera();
				if (_shown.Count == 0)
				{
					ShowNext();
				}
			};
			Camera.gameObject.SetActive(true);
			dialog.transform.SetParent(Camera.transform, false);
			dialog.transform.localPosition = new Vector3(DScreen.Center.x, DScreen.Center.y, -20f * _shown.Count);
			dialog.gameObject.SetActive(true);
			dialog.AnimateIn();
		}

		private void UpdateCamera()
		{
			Prune();
			Camera.gameObject.SetActive(_shown.Exists(dialog => dialog.gameObject.activeSelf));
		}

		private void Prune()
		{
			_queue.RemoveAll(dialog => dialog == null);
			_shown.RemoveAll(dialog => dialog == null);
		}
	}
}
