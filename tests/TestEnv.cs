using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>Each test starts from a reset engine, a fresh persistent data folder and the repository root as working folder.</summary>
public static class TestEnv
{
	public static readonly List<string> Logs = new List<string>();

	public static void Start()
	{
		string root = Directory.GetCurrentDirectory();
		while (root != null && !File.Exists(Path.Combine(root, "Game.sln")))
		{
			root = Path.GetDirectoryName(root);
		}
		root = root ?? Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Source()), ".."));
		Directory.SetCurrentDirectory(root);
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA", data);
		Host.Reset();
		Messenger.Cleanup();
		Logs.Clear();
		Host.LogSink = (type, message) => Logs.Add(type + ": " + message);
		Commands.RegisterScenes();
	}

	static string Source([System.Runtime.CompilerServices.CallerFilePath] string path = "")
	{
		return path;
	}

	/// <summary>Loads a scene and runs a few frames, as the example does at start.</summary>
	public static void Load(string scene, int frames = 3)
	{
		Host.LoadScene(scene);
		Host.Frames(frames);
	}

	public static bool Logged(string text)
	{
		return Logs.Exists(line => line.Contains(text));
	}
}
