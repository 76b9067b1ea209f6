// Stand-in for PathologicalGames PoolManager (the object-pooling plug-in): pools by name, SpawnPool with Spawn/Despawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	/// <summary>
	/// Spawn reuses a despawned instance of the prefab or instantiates one under the pool, and sends it OnSpawned;
	/// Despawn deactivates it under the pool and sends OnDespawned with the pool.
	/// </summary>
	public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
	{
		public string poolName = "";
		public List<Transform> prefabList = new List<Transform>();

		private readonly List<Transform> _spawned = new List<Transform>();
		private readonly List<Transform> _despawned = new List<Transform>();
		private readonly Dictionary<Transform, Transform> _prefabOf = new Dictionary<Transform, Transform>();

		private void Awake()
		{
			PoolManager.Pools[poolName] = this;
		}

		private void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
			{
				PoolManager.Pools.Remove(poolName);
			}
		}

		public Transform Spawn(string prefabName)
		{
			Transform prefab = prefabList.Find(p => p != null && p.name == prefabName);
			if (prefab == null)
			{
				UnityEngine.Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
				return null;
			}
			return Spawn(prefab);
		}

		public Transform Spawn(Transform prefab)
		{
			Transform instance = _despawned.Find(t => t != null && _prefabOf[t] == prefab);
			if (instance != null)
			{
				_despawned.Remove(instance);
			}
			else
			{
				instance = Instantiate(prefab);
				_prefabOf[instance] = prefab;
			}
			instance.SetParent(transform, false);
			instance.position = Vector3.zero;
			instance.rotation = Quaternion.identity;
			instance.gameObject.SetActive(true);
			_spawned.Add(instance);
			instance.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			if (!_spawned.Remove(instance))
			{
				UnityEngine.Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
				return;
			}
			instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.SetParent(transform, false);
			instance.gameObject.SetActive(false);
			_despawned.Add(instance);
		}

		public bool IsSpawned(Transform instance)
		{
			return _spawned.Contains(instance);
		}

		public IEnumerator<Transform> GetEnumerator()
		{
			return new List<Transform>(_spawned).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
