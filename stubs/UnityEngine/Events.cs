// Stands in for Unity's UnityEngine.Events (engine stand-in; no Unity here): persistent listeners (as a designer wires them) and runtime ones
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		class Call { public Object target; public string method; public object argument; }

		/// <summary>
		/// Unity fills its persistent call list from serialized data or the editor-only
		/// UnityEventTools; here AddPersistentListener is the only way in.
		/// </summary>
		List<Call> calls = new List<Call>();

		/// <summary>target (a Component or GameObject) gets methodName called with argument, else with the event's value, else with nothing. Instantiate remaps the target.</summary>
		public void AddPersistentListener(Object target, string methodName, object argument = null) =>
			calls.Add(new Call { target = target, method = methodName, argument = argument });

		protected void InvokePersistent(object value, bool hasValue)
		{
			foreach (var c in calls.ToArray())
			{
				if (!c.target) continue;
				var arg = c.argument ?? value;
				var m = Host.FindMethod(c.target.GetType(), c.method, arg, c.argument != null || hasValue);
				if (m == null)
				{
					Debug.LogError("UnityEvent: no method " + c.method + " on " + c.target.name);
					continue;
				}
				try { Host.Call(c.target, m, arg); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}

		internal UnityEventBase Clone(Dictionary<Object, Object> map)
		{
			var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var c in calls) e.calls.Add(new Call { target = Object.Remap(c.target, map), method = c.method, argument = c.argument });
			return e;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		UnityAction runtime;
		public void AddListener(UnityAction call) => runtime += call;
		public void RemoveListener(UnityAction call) => runtime -= call;
		public void RemoveAllListeners() => runtime = null;
		public void Invoke() { InvokePersistent(null, false); runtime?.Invoke(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		UnityAction<T0> runtime;
		public void AddListener(UnityAction<T0> call) => runtime += call;
		public void RemoveListener(UnityAction<T0> call) => runtime -= call;
		public void RemoveAllListeners() => runtime = null;
		public void Invoke(T0 arg0) { InvokePersistent(arg0, true); runtime?.Invoke(arg0); }
	}
}
