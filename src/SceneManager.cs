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
	private HashSet<GameObject> _rootsBeforePuzzleScene;

	/// <summary>
	/// The level left last through LoadLevelWithLoadScreen.
	/// </summary>
	public string PreviousScene { get; private set; }

	/// <summary>
	/// Adds the puzzle scene to the current one (at the end of the frame, as Unity does) and
	/// remembers the root objects it added, for CleanupScene, which may come first: then the scene
	/// is not added, or its roots are taken as they are.
	/// </summary>
	public void LoadPuzzleScene(string sceneName)
	{
		StartCoroutine(AddPuzzleScene(sceneName));
	}

	public void CleanupScene()
	{
		RecordPuzzleSceneObjects();
		foreach (GameObject root in _puzzleSceneObjects)
		{
			if (root != null)
			{
				// Inactive at once, so that objects not started yet never start.
				root.SetActive(false);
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
		_rootsBeforePuzzleScene = new HashSet<GameObject>(GetRootObjects());
		// Asked for at the end of the frame, unless CleanupScene came first; the scene is added
		// then, and its objects are there the frame after.
		yield return new WaitForEndOfFrame();
		if (_rootsBeforePuzzleScene == null)
		{
			yield break;
		}
		Application.LoadLevelAdditive(sceneName);
		yield return null;
		RecordPuzzleSceneObjects();
	}

	private void RecordPuzzleSceneObjects()
	{
		if (_rootsBeforePuzzleScene == null)
		{
			return;
		}
		foreach (GameObject root in GetRootObjects())
		{
			if (!_rootsBeforePuzzleScene.Contains(root) && !IsIndestructible(root))
			{
				_puzzleSceneObjects.Add(root);
			}
		}
		_rootsBeforePuzzleScene = null;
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
