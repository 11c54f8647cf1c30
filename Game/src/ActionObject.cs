/*
 * Wraps a Unity transform as an action target: the scene controller's shared ActionManager
 * animates the object by reading and writing Position, Rotation, Scale, Color and Visible, which
 * this base maps onto the transform or onto stored fields that subclasses may override.
 */
using Alpha;
using Tween;
using UnityEngine;

public class ActionObject : TransformObject, ITarget
{
	/// <summary>
	/// Size and _color are only stored here; nothing in this base applies them to rendering, so
	/// subclasses that draw must read them themselves.
	/// </summary>
	protected Vector2 _size;
	
	/// <summary>
	/// When true, Position and Rotation use parent-relative values, otherwise world values; Scale
	/// always uses localScale either way.
	/// </summary>
	private bool _local;
	protected Color _color = Color.white;

	/// <summary>
	/// Unregisters the object from the action manager so no running action keeps writing to a
	/// destroyed transform.
	/// </summary>
	protected virtual void OnDestroy()
	{
		StopAllActions();
	}

	public virtual Vector2 Size
	{
		get { return _size; }
		set { _size = value; }
	}

	public virtual Vector3 Position
	{
		get
		{
			return _local ? transform.localPosition : transform.position;
		}

		set
		{
			if (_local)
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
		}
	}

	public Vector3 LocalPosition
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public Vector3 LocalRotation
	{
		get { return transform.localRotation.eulerAngles; }
		set { transform.localRotation = Quaternion.Euler(value); }
	}

	public virtual Vector3 Rotation
	{
		get
		{
			return _local ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
		}

		set
		{
			if (_local)
			{
				transform.localRotation = Quaternion.Euler(value);
			}
			else
			{
				transform.rotation = Quaternion.Euler(value);
			}
		}
	}

	public virtual Vector3 Scale
	{
		get
		{
			return transform.localScale;
		}

		set
		{
			transform.localScale = value;
		}
	}

	public virtual Color Color
	{
		get { return _color; }
		set { _color = value; }
	}

	public virtual bool Visible
	{
		get
		{
			return gameObject.activeSelf;
		}

		set
		{
			gameObject.SetActive(value);
		}
	}

	public virtual bool ActionsLocalMode
	{
		get { return _local; }
		set { _local = value; }
	}

	/// <summary>
	/// Each action call is skipped while the scene controller is shutting down, so teardown,
	/// including the call from OnDestroy, never reaches the manager.
	/// </summary>
	public virtual void RunAction(BaseTween action)
	{
		if (!SceneController.IsShuttingDown)
			SceneController.Instance.ActionManager.AddAction(this, action);
	}

	public virtual void StopAction(BaseTween action)
	{
		if (!SceneController.IsShuttingDown)
			SceneController.Instance.ActionManager.RemoveAction(this, action);
	}

	public virtual void StopAction(int tag)
	{
		if (!SceneController.IsShuttingDown)
			SceneController.Instance.ActionManager.RemoveAction(this, tag);
	}

	public virtual void StopAllActions()
	{
		if (!SceneController.IsShuttingDown)
			SceneController.Instance.ActionManager.RemoveTarget(this);
	}
}
