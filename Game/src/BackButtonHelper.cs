/*
 * The phone's back key: the top dialog's OnBackButtonPressed while dialogs are up, else the action
 * of the latest owner that captured the key.
 */
using System.Collections.Generic;
using Alpha;
using Hive.Singletons;
using UnityEngine;

public class BackButtonHelper : UnitySingleton<BackButtonHelper>
{
	private readonly List<KeyValuePair<object, System.Action>> _owners = new List<KeyValuePair<object, System.Action>>();

	/// <summary>
	/// From now on the back key calls onBack, until owner frees it or a later owner captures it.
	/// </summary>
	public void Capture(object owner, System.Action onBack)
	{
		Free(owner);
		_owners.Add(new KeyValuePair<object, System.Action>(owner, onBack));
	}

	public void Free(object owner)
	{
		_owners.RemoveAll(entry => Equals(entry.Key, owner));
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		DialogsPool pool = SceneController.Instance.DialogsPool;
		if (pool.InAction)
		{
			// A dialog hidden for a while (or still waiting its turn) takes no back key.
			BaseAnimationDialog dialog = pool.CurrentDialog;
			System.Action onBack = dialog != null && dialog.gameObject.activeInHierarchy ? dialog.OnBackButtonPressed : null;
			if (onBack != null)
			{
				onBack();
			}
			return;
		}
		// Owners destroyed without freeing the key drop out.
		_owners.RemoveAll(entry => entry.Key is Object && (Object)entry.Key == null);
		if (_owners.Count > 0)
		{
			_owners[_owners.Count - 1].Value();
		}
	}
}
