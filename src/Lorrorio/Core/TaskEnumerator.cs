using System;
using System.Collections;
using System.Collections.Generic;

namespace Lorrorio.Core
{
	/// <summary>
	/// Runs a task to its end one step per MoveNext: an IEnumerator the task yields runs in its place
	/// until it ends, then the task goes on. Current is the last value yielded.
	/// </summary>
	public class TaskEnumerator : IEnumerator
	{
		private readonly Stack<IEnumerator> _tasks = new Stack<IEnumerator>();
		private object _current;

		public TaskEnumerator(IEnumerator task)
		{
			_tasks.Push(task);
		}

		public object Current { get { return _current; } }

		public bool MoveNext()
		{
			while (_tasks.Count > 0)
			{
				IEnumerator task = _tasks.Peek();
				if (!task.MoveNext())
				{
					_tasks.Pop();
					continue;
				}
				_current = task.Current;
				IEnumerator nested = _current as IEnumerator;
				if (nested != null)
				{
					_tasks.Push(nested);
					continue;
				}
				return true;
			}
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	public static class TaskEnumeratorExtensions
	{
		public static TaskEnumerator ToTaskEnumerator(this IEnumerator task)
		{
			return new TaskEnumerator(task);
		}
	}
}

namespace Lorrorio.Core.Generic
{
	/// <summary>
	/// A task that produces a T (what ILoader.Load returns; nothing implements ILoader).
	/// </summary>
	public class TaskEnumerator<T> : Lorrorio.Core.TaskEnumerator
	{
		public TaskEnumerator(IEnumerator task) : base(task)
		{
		}
	}
}
