/*
 * Decides at construction which files to copy: those whose local copy is absent or differs byte
 * for byte from the server's. It then copies them one per IsDone poll, in list order. Any error
 * stops the work and also makes IsDone true, so callers must read Error as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.ContentManager
{
	/// <summary>
	/// Downloads the named files that are missing or differ from the server's copy. It copies one
	/// file each time IsDone is asked (its callers ask once a frame).
	/// </summary>
	public class AggregateAssetDownloadRequest
	{
		private const string kUnreachable = "The content server cannot be reached";

		private readonly List<string> _names = new List<string>();
		private readonly ConfiguredItem _configuredItem;
		private int _copied;

		public string Error { get; private set; }

		public float Progress
		{
			// Example: with 4 files listed and 1 copied, Progress is 0.25; with nothing to copy it
			// is already 1.
			get { return _names.Count == 0 ? 1f : (float)_copied / _names.Count; }
		}

		public bool IsDone
		{
			get
			{
				Step();
				return Error != null || _copied >= _names.Count;
			}
		}

		public AggregateAssetDownloadRequest(List<string> names, ConfiguredItem configuredItem)
		{
			_configuredItem = configuredItem;
			if (!ContentDownloader.IsServerReachable())
			{
				Error = kUnreachable;
				return;
			}
			foreach (string name in names)
			{
				string source = Path.Combine(ContentDownloader.GetServerPath(configuredItem), name);
				string target = ContentManager.GetPersistentDataPath(name, configuredItem, false);
				// One name absent on the server fails the whole request before anything is copied.
				if (!File.Exists(source))
				{
					Error = "Not on the content server: " + name;
					return;
				}
				if (!File.Exists(target) || !File.ReadAllBytes(target).AsSpan().SequenceEqual(File.ReadAllBytes(source)))
				{
					_names.Add(name);
				}
			}
		}

		private void Step()
		{
			if (Error != null || _copied >= _names.Count)
			{
				return;
			}
			// Reachability is checked again before each copy, so a connection lost midway sets
			// Error and later polls do nothing.
			if (!ContentDownloader.IsServerReachable())
			{
				Error = kUnreachable;
				return;
			}
			string target = ContentManager.GetPersistentDataPath(_names[_copied], _configuredItem, false);
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(Path.Combine(ContentDownloader.GetServerPath(_configuredItem), _names[_copied]), target, true);
			_copied++;
		}
	}
}
