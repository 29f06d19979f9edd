// Stand-in for the PathologicalGames PoolManager plug-in: named spawn pools that reuse despawned clones of a prefab.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				// An unknown pool name makes a new pool object here, where PoolManager's indexer
				// throws KeyNotFoundException for a name that has no pool.
				if (!m_Pools.TryGetValue(poolName, out pool) || pool == null)
				{
					pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
					m_Pools[poolName] = pool;
				}
				return pool;
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		Dictionary<Transform, Transform> m_Spawned = new Dictionary<Transform, Transform>();
		Dictionary<Transform, Stack<Transform>> m_Despawned = new Dictionary<Transform, Stack<Transform>>();

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, Vector3.zero, Quaternion.identity);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Stack<Transform> despawned;
			Transform inst;
			if (m_Despawned.TryGetValue(prefab, out despawned) && despawned.Count > 0)
			{
				inst = despawned.Pop();
				inst.position = pos;
				inst.rotation = rot;
			}
			else
			{
				inst = (Transform)Object.Instantiate(prefab, pos, rot);
			}
			inst.parent = transform;
			inst.gameObject.SetActive(true);
			m_Spawned[inst] = prefab;
			inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public bool IsSpawned(Transform instance)
		{
			return m_Spawned.ContainsKey(instance);
		}

		public bool Despawn(Transform instance, float seconds = 0f)
		{
			if (!m_Spawned.ContainsKey(instance))
				return false;
			if (seconds > 0f)
				StartCoroutine(DespawnAfter(instance, seconds));
			else
				DespawnNow(instance);
			return true;
		}

		IEnumerator DespawnAfter(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			if (m_Spawned.ContainsKey(instance))
				DespawnNow(instance);
		}

		void DespawnNow(Transform instance)
		{
			Transform prefab = m_Spawned[instance];
			m_Spawned.Remove(instance);
			if (!m_Despawned.ContainsKey(prefab))
				m_Despawned[prefab] = new Stack<Transform>();
			m_Despawned[prefab].Push(instance);
			instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
		}

		public void ClearAll()
		{
			StopAllCoroutines();
			foreach (Transform inst in m_Spawned.Keys)
				Destroy(inst.gameObject);
			foreach (Stack<Transform> despawned in m_Despawned.Values)
				foreach (Transform inst in despawned)
					Destroy(inst.gameObject);
			m_Spawned.Clear();
			m_Despawned.Clear();
		}
	}
}
