using UnityEngine;

/// <summary>
/// One live instance per type: Instance finds it in the scene, else creates it on a new GameObject
/// named after T. A second instance destroys itself in Awake.
/// </summary>
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				T[] found = FindObjectsOfType<T>();
				_instance = found.Length > 0 ? found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		if (_instance == null)
		{
			_instance = (T)this;
		}
		else if (!ReferenceEquals(_instance, this))
		{
			Destroy(gameObject);
			return;
		}
		OnSingletonAwake();
	}

	protected virtual void OnSingletonAwake()
	{
	}

	protected virtual void OnSingletonDestroy()
	{
	}

	protected virtual void OnDestroy()
	{
		if (ReferenceEquals(_instance, this))
		{
			OnSingletonDestroy();
			_instance = null;
		}
	}
}
