/*
 * Runs a callback deferred by a coroutine on the shared singleton, resuming after
 * WaitForEndOfFrame completes.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Lorrorio.Core
{
	public class CoroutineHelper : SingletonBehaviour<CoroutineHelper>
	{
		public void ExecuteActionNextFrame(Action action)
		{
			StartCoroutine("DoActionNextFrame", action);
		}

		private IEnumerator DoActionNextFrame(Action action)
		{
			yield return new WaitForEndOfFrame();
			action();
		}
	}
}
