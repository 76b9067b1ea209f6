using System.IO;
using Lorrorio.Unity.BuildTools;
using UnityEngine;

namespace Lorrorio.ContentManager
{
	public static class ContentManager
	{
		/// <summary>
		/// Where downloaded content of that kind lives: &lt;persistentDataPath&gt;/&lt;item&gt;/&lt;name&gt;.
		/// </summary>
		public static string GetPersistentDataPath(string name, ConfiguredItem configuredItem, bool asUrl)
		{
			string path = Path.Combine(Application.persistentDataPath, configuredItem.ToString(), name);
			return asUrl ? "file://" + path : path;
		}
	}
}
