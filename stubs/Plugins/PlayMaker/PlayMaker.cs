// Stand-in for HutongGames PlayMaker (the FSM plug-in): actions, FSM variables and events, PlayMakerFSM and the action attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type) { }
	}

	public abstract class NamedVariable
	{
		public string Name;
		public abstract object RawValue { get; }
	}

	public class FsmString : NamedVariable
	{
		public string Value { get; set; }
		public override object RawValue { get { return Value; } }
	}

	public class FsmBool : NamedVariable
	{
		public bool Value { get; set; }
		public override object RawValue { get { return Value; } }
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value { get; set; }
		/// <summary>
		/// RawValue gives the object's name, or the text "null" when nothing is set, where
		/// PlayMaker's own FsmGameObject gives the GameObject itself; FsmVariables.ToString prints
		/// it in the event log line.
		/// </summary>
		public override object RawValue { get { return Value != null ? Value.name : "null"; } }
	}

	public class FsmVector3 : NamedVariable
	{
		public Vector3 Value { get; set; }
		public override object RawValue { get { return Value; } }
	}

	public class FsmEvent
	{
		public string Name { get; private set; }

		public FsmEvent(string name)
		{
			Name = name;
		}
	}

	/// <summary>The FSM's variables by name; asking for one the FSM lacks adds it (the designer declared it).</summary>
	public class FsmVariables
	{
		private readonly Dictionary<string, NamedVariable> _variables = new Dictionary<string, NamedVariable>();

		private T Get<T>(string name) where T : NamedVariable, new()
		{
			NamedVariable variable;
			if (!_variables.TryGetValue(name, out variable))
			{
				variable = new T { Name = name };
				_variables[name] = variable;
			}
			return (T)variable;
		}

		public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
		public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (var pair in _variables)
			{
				parts.Add(pair.Key + "=" + pair.Value.RawValue);
			}
			return "{" + string.Join(", ", parts) + "}";
		}
	}

	public class Fsm
	{
		public PlayMakerFSM Owner { get; private set; }
		public FsmVariables Variables { get; private set; }

		public Fsm(PlayMakerFSM owner)
		{
			Owner = owner;
			Variables = new FsmVariables();
		}

		public FsmVector3 GetFsmVector3(string name) { return Variables.GetFsmVector3(name); }

		/// <summary>The graph's transitions are not in this code: the event is logged with the variables it can read.</summary>
		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null)
			{
				Event(fsmEvent.Name);
			}
		}

		internal void Event(string eventName)
		{
			UnityEngine.Debug.Log("FSM " + Owner.name + ": event " + eventName + " " + Variables);
		}
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; set; }
		public bool Finished { get; private set; }

		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }

		public void Finish()
		{
			// Unlike PlayMaker, where Finish only marks the action done, this stub also logs a
			// line naming the FSM's owner and the action type; PlayMakerFSM.Update then drops the
			// finished action from its running list.
			Finished = true;
			UnityEngine.Debug.Log("FSM " + Fsm.Owner.name + ": " + GetType().Name + " finished");
		}

		public void LogError(string text)
		{
			UnityEngine.Debug.LogError("FSM " + Fsm.Owner.name + ": " + text);
		}
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	public string FsmName = "FSM";

	private HutongGames.PlayMaker.Fsm _fsm;
	private readonly List<HutongGames.PlayMaker.FsmStateAction> _running = new List<HutongGames.PlayMaker.FsmStateAction>();

	public HutongGames.PlayMaker.Fsm Fsm
	{
		get
		{
			if (_fsm == null)
			{
				_fsm = new HutongGames.PlayMaker.Fsm(this);
			}
			return _fsm;
		}
	}

	public HutongGames.PlayMaker.FsmVariables FsmVariables { get { return Fsm.Variables; } }

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}

	/// <summary>Host side: leaves the state the FSM is in (its actions' OnExit), then enters a state holding this action; it runs OnUpdate each frame until it finishes.</summary>
	public void EnterState(HutongGames.PlayMaker.FsmStateAction action)
	{
		foreach (var running in _running)
		{
			running.OnExit();
		}
		_running.Clear();
		action.Fsm = Fsm;
		action.OnEnter();
		if (!action.Finished)
		{
			_running.Add(action);
		}
	}

	private void Update()
	{
		foreach (var action in _running.ToArray())
		{
			if (!action.Finished)
			{
				action.OnUpdate();
			}
		}
		_running.RemoveAll(a => a.Finished);
	}
}
