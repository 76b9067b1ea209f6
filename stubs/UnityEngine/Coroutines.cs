// Stands in for Unity's coroutines and yield instructions (engine stand-in; no Unity here)
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running coroutine: resumed after Update (next frame / after game time / when a nested one ends) or at the end of the frame.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		enum Wait { Frame, Time, EndOfFrame, Nested }

		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		bool done;
		Wait wait;
		float at;
		int frame;
		Coroutine waiter;

		Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			running.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more)
			{
				Stop();
				if (waiter != null && !waiter.done) waiter.Step();
				return;
			}
			wait = Wait.Frame;
			frame = Time.frameCount + 1;
			// Only these four kinds of value change the wait; any other yielded object resumes
			// next frame, where Unity would also wait on things such as an AsyncOperation until it
			// completes.
			switch (routine.Current)
			{
				case WaitForSeconds w: wait = Wait.Time; at = Time.time + w.seconds; break;
				case WaitForEndOfFrame: wait = Wait.EndOfFrame; break;
				case Coroutine n: if (!n.done) { wait = Wait.Nested; n.waiter = this; } break;
				case IEnumerator e: var k = Start(owner, e); if (!k.done) { wait = Wait.Nested; k.waiter = this; } break;
			}
		}

		void Stop()
		{
			done = true;
			running.Remove(this);
		}

		internal static void Resume(bool endOfFrame)
		{
			foreach (var c in running.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObject.Live) { c.Stop(); continue; }
				bool ready = endOfFrame ? c.wait == Wait.EndOfFrame
					: c.frame <= Time.frameCount && (c.wait == Wait.Frame || c.wait == Wait.Time && Time.time >= c.at - 1e-4f);
				if (ready) c.Step();
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (var c in running.ToArray()) if (ReferenceEquals(c.owner, owner)) c.Stop();
		}

		internal static void Clear() => running.Clear();
	}
}
