using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;

/// <summary>
/// Loads levels through a load screen and adds puzzle scenes to the current level. It survives
/// scene loads.
/// </summary>
public class SceneManager : IndestructibleSingletonBehaviour<SceneManager>
{
	private readonly List<GameObject> _puzzleSceneObjects = new List<GameObject>();
	private bool _activateLevel;

	/// <summary>
	/// The level left last through LoadLevelWithLoadScreen.
	/// </summary>
	public string PreviousScene { get; private set; }

	/// <summary>
	/// Adds the puzzle scene to the current one (at the end of the frame, as Unity does) and
	/// remembers the root objects it added, for CleanupScene.
	/// </summary>
	public void LoadPuzzleScene(string sceneName)
	{
		StartCoroutine(AddPuzzleScene(sceneName));
	}

	public void CleanupScene()
	{
		foreach (GameObject root in _puzzleSceneObjects)
		{
			if (root != null)
			{
				Destroy(root);
			}
		}
		_puzzleSceneObjects.Clear();
	}

	/// <summary>
	/// Shows loadScreen, then loads level; when activate is false the level waits for
	/// ActivatePreloadedLevel.
	/// </summary>
	public void LoadLevelWithLoadScreen(string level, bool activate, string loadScreen)
	{
		PreviousScene = Application.loadedLevelName;
		_activateLevel = activate;
		Application.LoadLevel(loadScreen);
		StartCoroutine(LoadLevelAfterLoadScreen(level, loadScreen));
	}

	public void ActivatePreloadedLevel()
	{
		_activateLevel = true;
	}

	private IEnumerator AddPuzzleScene(string sceneName)
	{
		HashSet<GameObject> before = new HashSet<GameObject>(GetRootObjects());
		Application.LoadLevelAdditive(sceneName);
		// The scene is added at the end of a frame; its objects are there the frame after.
		yield return new WaitForEndOfFrame();
		yield return null;
		foreach (GameObject root in GetRootObjects())
		{
			if (!before.Contains(root) && !IsIndestructible(root))
			{
				_puzzleSceneObjects.Add(root);
			}
		}
	}

	/// <summary>
	/// The load screen is up for at least a frame before the level loads.
	/// </summary>
	private IEnumerator LoadLevelAfterLoadScreen(string level, string loadScreen)
	{
		while (Application.loadedLevelName != loadScreen)
		{
			yield return null;
		}
		while (!_activateLevel)
		{
			yield return null;
		}
		Application.LoadLevel(level);
	}

	/// <summary>
	/// Managers the puzzle's objects woke on demand survive scene loads and are not the puzzle's.
	/// </summary>
	private static bool IsIndestructible(GameObject root)
	{
		foreach (MonoBehaviour behaviour in root.GetComponents<MonoBehaviour>())
		{
			for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
			{
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IndestructibleSingletonBehaviour<>))
				{
					return true;
				}
			}
		}
		return false;
	}

	private static List<GameObject> GetRootObjects()
	{
		List<GameObject> roots = new List<GameObject>();
		foreach (Transform transform in FindObjectsOfType<Transform>())
		{
			if (transform.parent == null)
			{
				roots.Add(transform.gameObject);
			}
		}
		return roots;
	}
}
