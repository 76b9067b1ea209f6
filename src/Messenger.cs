/*
 * Keeps one combined delegate per message name. The first listener added fixes that name's
 * delegate type, and every later add, remove and broadcast must use exactly that type or it throws
 * InvalidOperationException. Broadcast calls the listeners synchronously in the order they were
 * added, and broadcasting a name with no listeners does nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Listeners by message name. Every listener of a message takes the same argument types; a
/// listener or broadcast with other types throws an error naming the message.
/// </summary>
public static class Messenger
{
	private static readonly Dictionary<string, Delegate> _listeners = new Dictionary<string, Delegate>();

	public static void AddListener(string message, Action listener) { Add(message, listener); }
	public static void AddListener<T>(string message, Action<T> listener) { Add(message, listener); }
	public static void AddListener<T, U>(string message, Action<T, U> listener) { Add(message, listener); }
	public static void AddListener<T, U, V>(string message, Action<T, U, V> listener) { Add(message, listener); }

	public static void RemoveListener(string message, Action listener) { Remove(message, listener); }
	public static void RemoveListener<T>(string message, Action<T> listener) { Remove(message, listener); }
	public static void RemoveListener<T, U>(string message, Action<T, U> listener) { Remove(message, listener); }
	public static void RemoveListener<T, U, V>(string message, Action<T, U, V> listener) { Remove(message, listener); }

	public static void Broadcast(string message)
	{
		Action listeners = Get<Action>(message);
		if (listeners != null)
		{
			// An exception from one listener stops the call, so listeners after it are not
			// reached.
			listeners();
		}
	}

	public static void Broadcast<T>(string message, T arg1)
	{
		Action<T> listeners = Get<Action<T>>(message);
		if (listeners != null)
		{
			listeners(arg1);
		}
	}

	public static void Broadcast<T, U>(string message, T arg1, U arg2)
	{
		Action<T, U> listeners = Get<Action<T, U>>(message);
		if (listeners != null)
		{
			listeners(arg1, arg2);
		}
	}

	public static void Broadcast<T, U, V>(string message, T arg1, U arg2, V arg3)
	{
		Action<T, U, V> listeners = Get<Action<T, U, V>>(message);
		if (listeners != null)
		{
			listeners(arg1, arg2, arg3);
		}
	}

	/// <summary>
	/// Forgets every listener (a fresh start, as the tests' reset needs).
	/// </summary>
	public static void Cleanup()
	{
		_listeners.Clear();
	}

	private static void Add(string message, Delegate listener)
	{
		Delegate current;
		// When the name is new, current stays null; Check lets null pass, and
		// Delegate.Combine(null, listener) returns the listener itself.
		_listeners.TryGetValue(message, out current);
		Check(message, current, listener.GetType());
		_listeners[message] = Delegate.Combine(current, listener);
	}

	private static void Remove(string message, Delegate listener)
	{
		Delegate current;
		if (_listeners.TryGetValue(message, out current))
		{
			Check(message, current, listener.GetType());
			// Delegate.Remove takes out the last matching occurrence and gives null once none
			// remain, so the name is dropped and may later take listeners of another type.
			current = Delegate.Remove(current, listener);
			if (current == null)
			{
				_listeners.Remove(message);
			}
			else
			{
				_listeners[message] = current;
			}
		}
	}

	private static D Get<D>(string message) where D : class
	{
		Delegate current;
		if (!_listeners.TryGetValue(message, out current))
		{
			return null;
		}
		// Example: ServerConnectionUpdate broadcast with a ConnectionType, a ConnectionStatus and
		// 1f needs Action<ConnectionType, ConnectionStatus, float> listeners; broadcasting it with
		// other argument types throws.
		Check(message, current, typeof(D));
		return current as D;
	}

	private static void Check(string message, Delegate current, Type type)
	{
		// The match is exact: an Action<object> listener does not accept an Action<string>
		// broadcast.
		if (current != null && current.GetType() != type)
		{
			throw new InvalidOperationException(string.Format("Messenger: message \"{0}\" has listeners of type {1}, not {2}", message, Describe(current.GetType()), Describe(type)));
		}
	}

	private static string Describe(Type type)
	{
		string[] names = Array.ConvertAll(type.GetGenericArguments(), t => t.Name);
		// Example: Action<int, string> is described as Action<Int32, String>, and the plain
		// Action, which has no type arguments, as Action.
		return names.Length == 0 ? "Action" : string.Format("Action<{0}>", string.Join(", ", names));
	}
}
