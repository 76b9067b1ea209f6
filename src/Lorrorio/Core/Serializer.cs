using Lorrorio.MiniJSON;

namespace Lorrorio.Core
{
	public static class Serializer
	{
		/// <summary>
		/// The same JSON as Lorrorio.MiniJSON.Json.Serialize.
		/// </summary>
		public static string JsonEncode(object obj)
		{
			return Json.Serialize(obj);
		}
	}
}
