// Stands in for Unity's Input and KeyCode (engine stand-in; no Unity here): the host sets them for the next frame
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static bool down, held, up;
		internal static (bool down, bool held, bool up) next;
		internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Both key queries test the same set of keys for this frame; in Unity, GetKeyDown is true
		/// only on the press frame and GetKey while the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && (down || held);
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;

		internal static void Begin()
		{
			keys.UnionWith(pending);
			pending.Clear();
			(down, held, up) = next;
			next = default;
		}

		internal static void End()
		{
			keys.Clear();
			down = held = up = false;
		}

		internal static void Reset()
		{
			End();
			pending.Clear();
			next = default;
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}
