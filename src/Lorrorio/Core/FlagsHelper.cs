/*
 * Bit-flag tests and updates for ints and for generic T, which is boxed and unboxed as int, so T
 * must be int or an int-backed enum or the casts throw. IsSet is true when any bit of flag is
 * present: 0b0101 with 0b0011 gives true.
 */
namespace Lorrorio.Core
{
	public static class FlagsHelper
	{
		public static bool IsSet<T>(T flags, T flag) where T : struct
		{
			int flagsValue = (int)(object)flags;
			int flagValue = (int)(object)flag;
			return (flagsValue & flagValue) != 0;
		}

		public static void Set<T>(ref T flags, T flag) where T : struct
		{
			int flagsValue = (int)(object)flags;
			int flagValue = (int)(object)flag;
			flags = (T)(object)(flagsValue | flagValue);
		}

		public static void Unset<T>(ref T flags, T flag) where T : struct
		{
			int flagsValue = (int)(object)flags;
			int flagValue = (int)(object)flag;
			flags = (T)(object)(flagsValue & ~flagValue);
		}

		public static bool IsSet(int flags, int flag)
		{
			return (flags & flag) != 0;
		}

		public static void Set(ref int flags, int flag)
		{
			flags |= flag;
		}

		public static void Unset(ref int flags, int flag)
		{
			flags &= ~flag;
		}
	}
}
