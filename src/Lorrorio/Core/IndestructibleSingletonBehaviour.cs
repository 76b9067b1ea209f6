/*
 * Makes a singleton survive scene loads by detaching it to the hierarchy root before
 * DontDestroyOnLoad, which applies only to root objects, then running base Awake.
 */
using System;
using UnityEngine;

namespace Lorrorio.Core
{
	public abstract class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : IndestructibleSingletonBehaviour<T>
	{
		protected override void Awake()
		{
			ReparentToRoot();
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			base.Awake();
		}

		protected virtual void ReparentToRoot()
		{
			if (base.transform is RectTransform)
			{
				base.transform.SetParent(null, false);
			}
			else
			{
				base.transform.parent = null;
			}
		}
	}
}
