/*
 * Base of the application's entry component: its Awake runs ApplicationInit.
 */
using UnityEngine;

namespace Hive.Unity
{
	public abstract class AppDelegateBase : MonoBehaviour
	{
		protected virtual void Awake()
		{
			ApplicationInit();
		}

		protected internal abstract void ApplicationInit();
	}
}
