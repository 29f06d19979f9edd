/*
 * Sends object creation and removal through PathologicalGames spawn pools, one per PoolType, keyed
 * by the enum name, with a thin wrapper for each category. Before an object is despawned or
 * destroyed, pooled children nested in it are detached and returned to a pool so they don't go
 * with the parent. CharacterPool adds a small queue of inactive copies of one template spawned in
 * advance. PoolItem tracks its own spawned state through the pool's spawn callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class Pool
{
    public static GameObject m_Star = null;
    public enum PoolType { Character, Weapon, Effect, Item }
    public static Vector3 m_HeroPos = Vector3.zero;

    public static GameObject Instantiate(PoolType type, GameObject original, Vector3 position, Quaternion rotation)
    {
        Transform t = PoolManager.Pools[type.ToString()].Spawn(original.transform, position, rotation);
        return t.gameObject;
    }

    public static GameObject Instantiate(PoolType type, GameObject original)
    {
        Transform t = PoolManager.Pools[type.ToString()].Spawn(original.transform);
        return t.gameObject;
    }

    public static void Destroy(PoolType type, GameObject obj, float t = 0.0f)
    {   
        if(obj != null)
        {
            // Detaching first stops pooled effects attached to obj from being despawned or
            // destroyed along with it.
            DetachOtherPoolItem(obj);
            PoolManager.Pools[type.ToString()].Despawn(obj.transform, t);
        }
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        return Object.Instantiate(original, position, rotation) as GameObject;
    }

    public static GameObject Instantiate(GameObject original)
    {
        return Object.Instantiate(original) as GameObject;
    }

    public static void DetachOtherPoolItem(GameObject obj)
    {
        PoolItem[] items = obj.GetComponentsInChildren<PoolItem>(true);
        // Walks from the end of the array. obj itself can appear in the results and is skipped.
        for(int i = items.Length - 1; i >= 0; i--)
        {
            PoolItem item = items[i];
            if (item.gameObject != obj)
            {
                // The child is unparented before it is despawned, so it no longer follows obj.
                item.transform.parent = null;

                if (item.Spawned)
                {
                    // The child's own pool isn't recorded, so the Effect pool is tried first, and
                    // the Item pool is used when that Despawn returns false.
                    if (!PoolManager.Pools[PoolType.Effect.ToString()].Despawn(item.transform))
                    {
                        PoolManager.Pools[PoolType.Item.ToString()].Despawn(item.transform);
                    }
                }
            }
        }
    }

    public static void DestroyObject(GameObject obj, float t = 0.0f)
    {
        DetachOtherPoolItem(obj);
        // Objects that aren't pooled get the same rescue of their children before Unity destroys
        // them after t seconds.
        Object.Destroy(obj, t);
    }

    public static void ClearAll(PoolType type)
    {
        PoolManager.Pools[type.ToString()].ClearAll();
    }
}

public class EffectPool
{
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // A Star effect stores its prefab and the hero's position at spawn time in shared static
        // fields.
        if(original.gameObject.tag == "Star")
        {
            Pool.m_Star = original;
            Pool.m_HeroPos = GameManager.Instance.m_Hero.gameObject.transform.position;
        }
        return Pool.Instantiate(Pool.PoolType.Effect, original, position, rotation);
    }

    public static GameObject Instantiate(GameObject original)
    {
        return Pool.Instantiate(Pool.PoolType.Effect, original);
    }

    public static void Destroy(GameObject obj, float t = 0.0f)
    {
        Pool.Destroy(Pool.PoolType.Effect, obj, t);
    }
}

public class WeaponPool : EffectPool
{
}

public class ItemPool
{
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        return Pool.Instantiate(Pool.PoolType.Item, original, position, rotation);
    }

    public static GameObject Instantiate(GameObject original)
    {
        return Pool.Instantiate(Pool.PoolType.Item, original);
    }

    public static void Destroy(GameObject obj, float t = 0.0f)
    {
        Pool.Destroy(Pool.PoolType.Item, obj, t);
    }
}

public class UIPool : ItemPool
{
}

public class DropObjectPool : Pool
{
}

/// <summary>
/// Holds a queue of inactive copies of the latest template, spawned in advance, so a character can
/// be handed out without spawning on demand.
/// </summary>
public class CharacterPool
{
    private static Queue<GameObject> m_pool = new Queue<GameObject>();
    private static int m_poolCount = 4;
    private static GameObject m_template = null;

    public static void Refill(int count)
    {
        int current = m_pool.Count;
        // Spawns only the shortfall: with 1 queued and count 4, it spawns 3 more.
        for (int i = current; i < count; i++)
        {
            GameObject copy = Pool.Instantiate(Pool.PoolType.Character, m_template);
            copy.SetActive(false);
            m_pool.Enqueue(copy);
        }
    }

    public static GameObject Instantiate(GameObject original)
    {
        // A new template makes the queue stale, so its copies are despawned through the Character
        // pool before the switch.
        if (original != m_template)
            while (m_pool.Count > 0)
                Destroy(m_pool.Dequeue());
        m_template = original;
        // An empty queue is refilled to 4, so the first request spawns 4 copies and returns one,
        // leaving 3.
        if (m_pool.Count == 0)
            Refill(m_poolCount);

        GameObject obj = m_pool.Dequeue();
        obj.SetActive(true);
        return obj;
    }

    public static void Destroy(GameObject obj, float t = 0.0f)
    {
        // Despawned characters go back to the Character spawn pool, not to this queue.
        Pool.Destroy(Pool.PoolType.Character, obj, t);
    }
}

public class PoolItem : MonoBehaviour
{
    public bool Spawned { get; set; }
    public float m_fDestroyTime;

    /// <summary>
    /// Runs when the pool spawns this item. A positive m_fDestroyTime schedules a despawn through
    /// the Effect pool after that many seconds.
    /// </summary>
    void OnSpawned()
    {
        Spawned = true;

        if (m_fDestroyTime > 0)
        {
            EffectPool.Destroy(gameObject, m_fDestroyTime);
        }
    }

    protected virtual void OnDespawned()
    {
        // Clearing the flag tells DetachOtherPoolItem that this item no longer needs despawning.
        Spawned = false;

        if (this.animation != null)
        {
            this.animation.Stop();
        }
    }
}
