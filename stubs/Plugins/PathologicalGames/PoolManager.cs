// Stand-in for PathologicalGames' PoolManager (the PoolManager pooling library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>
    /// The live pools by name. A pool registers itself when it wakes and leaves when destroyed
    /// (a pool lives in its scene, so a scene change removes it).
    /// </summary>
    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>
        /// A name nobody created gets a new empty pool: in the game such pools were objects of
        /// the scene, and the scenes are not rebuilt here.
        /// </summary>
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (pools.TryGetValue(poolName, out pool) && pool != null)
                {
                    return pool;
                }
                Debug.Log("PoolManager: no pool named " + poolName + "; creating it (the scene's pool)");
                return Create(poolName);
            }
        }

        /// <summary>Makes a GameObject "&lt;poolName&gt;Pool" with a SpawnPool; an existing live pool of that name is returned.</summary>
        public SpawnPool Create(string poolName)
        {
            SpawnPool pool;
            if (pools.TryGetValue(poolName, out pool) && pool != null)
            {
                return pool;
            }
            GameObject owner = new GameObject(poolName + "Pool");
            pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            Add(pool);
            return pool;
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool registered;
            if (pools.TryGetValue(pool.poolName, out registered) && ReferenceEquals(registered, pool))
            {
                pools.Remove(pool.poolName);
            }
        }
    }
}
