// Stands in for Unity's Animator, AnimatorStateInfo, Animation and AnimationClip (engine stand-in; no Unity here; nothing is animated)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

	public struct AnimatorStateInfo
	{
		public int shortNameHash, fullPathHash, tagHash;
		public float normalizedTime, length;
		public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash;
		public bool IsTag(string tag) => Animator.StringToHash(tag) == tagHash;
	}

	/// <summary>
	/// The host names the states (per layer, with tags) and the transitions: AddState, AddTransition.
	/// The first state added to a layer is its default. A trigger waits until a transition from the current
	/// state (or "Any") takes it, at once; an integer transition fires when the parameter has its value.
	/// Transitions take no time, so IsInTransition is false.
	/// </summary>
	public class Animator : Behaviour
	{
		[Serializable] public class State { public string name, tag; public int layer; }
		[Serializable] public class Transition { public string from, to, trigger, intParam; public int value, layer; }

		[SerializeField] List<State> m_States = new List<State>();
		[SerializeField] List<Transition> m_Transitions = new List<Transition>();
		readonly Dictionary<int, State> current = new Dictionary<int, State>();
		readonly List<int> triggers = new List<int>();
		readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public AnimatorCullingMode cullingMode;
		public float speed = 1;

		/// <summary>Stable across runs (FNV-1a of the UTF-16 code units); "" and null give 0.</summary>
		public static int StringToHash(string name)
		{
			if (string.IsNullOrEmpty(name)) return 0;
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			return (int)h;
		}

		public void AddState(string name, string tag = null, int layer = 0)
		{
			m_States.Add(new State { name = name, tag = tag, layer = layer });
		}

		public void AddTransition(string fromState, string trigger, string toState)
		{
			m_Transitions.Add(new Transition { from = fromState, trigger = trigger, to = toState, layer = Find(toState, -1).layer });
		}

		public void AddTransition(string fromState, string intParam, int value, string toState)
		{
			m_Transitions.Add(new Transition { from = fromState, intParam = intParam, value = value, to = toState, layer = Find(toState, -1).layer });
		}

		State Find(string name, int layer) => m_States.Find(s => s.name == name && (layer < 0 || s.layer == layer)) ?? throw new ArgumentException("Animator has no state " + name);

		State Current(int layer)
		{
			if (!current.TryGetValue(layer, out var s)) current[layer] = s = m_States.Find(x => x.layer == layer);
			return s;
		}

		/// <summary>The current state's name on that layer (host helper); null when the layer has no states.</summary>
		public string GetCurrentStateName(int layer = 0) => Current(layer)?.name;

		void Evaluate()
		{
			for (int guard = 0; guard < 32; guard++)
			{
				Transition fired = null;
				foreach (var t in m_Transitions)
				{
					var cur = Current(t.layer);
					if (t.from != "Any" && (cur == null || cur.name != t.from)) continue;
					if (t.trigger != null ? triggers.Contains(StringToHash(t.trigger)) : (cur == null || cur.name != t.to) && GetInteger(t.intParam) == t.value)
					{
						fired = t;
						break;
					}
				}
				if (fired == null) return;
				if (fired.trigger != null) triggers.Remove(StringToHash(fired.trigger));
				current[fired.layer] = Find(fired.to, fired.layer);
			}
		}

		public void SetTrigger(int id) { if (!triggers.Contains(id)) triggers.Add(id); Evaluate(); }
		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		public void ResetTrigger(int id) => triggers.Remove(id);
		public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
		public void SetInteger(int id, int value) { ints[id] = value; Evaluate(); }
		public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
		public int GetInteger(int id) => ints.TryGetValue(id, out var v) ? v : 0;
		public int GetInteger(string name) => GetInteger(StringToHash(name));
		public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
		public bool GetBool(string name) => bools.TryGetValue(StringToHash(name), out var v) && v;

		/// <summary>Jumps to the state with that hash on the layer (-1: the first layer that has it).</summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0)
		{
			var s = m_States.Find(x => StringToHash(x.name) == stateNameHash && (layer < 0 || x.layer == layer));
			if (s == null) { Debug.LogWarning("Animator.Play: state could not be found"); return; }
			current[s.layer] = s;
			Evaluate();
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = 0) => Play(StringToHash(stateName), layer, normalizedTime);

		public bool IsInTransition(int layerIndex) => false;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var s = Current(layerIndex);
			if (s == null) return default;
			int h = StringToHash(s.name);
			return new AnimatorStateInfo { shortNameHash = h, fullPathHash = h, tagHash = StringToHash(s.tag), length = 1 };
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = clip != null; return isPlaying; }
		public void Stop() => isPlaying = false;
	}
}
