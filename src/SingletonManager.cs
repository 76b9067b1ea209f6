/*
 * A lazily created singleton base. The first read of instance, Instance or GetInstance constructs
 * T with new. IsInit reports whether Init has run, and each closed T has its own _instance and
 * _isInit.
 */
using UnityEngine;

public abstract class SingletonManager<T> where T : new()
{
	protected static T _instance;
	protected static bool _isInit;

	public static T instance {

		get
		{
			if (_instance == null)
			{
				_instance = new T();
			}

			return _instance;
		}
	}

	public static T Instance { get { return instance; } }
	public static T GetInstance() { return instance; }
	public static bool IsInit() {return _isInit;}
	
	public virtual void Init ()
	{
		_isInit = true;
	}
}
