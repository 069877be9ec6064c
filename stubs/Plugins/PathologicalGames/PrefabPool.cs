// Stand-in for PathologicalGames' PrefabPool (the PoolManager pooling library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// The instances of one prefab in a SpawnPool: spawned ones in use, despawned ones waiting
    /// (inactive) to be reused. Culling of despawned instances is not done.
    /// </summary>
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances = false;
        public int limitAmount = 100;
        public bool limitFIFO = false;
        public bool cullDespawned = false;

        internal SpawnPool spawnPool;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        private int madeCount;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal void Preload()
        {
            DropDestroyed();
            while (spawned.Count + despawned.Count < preloadAmount)
            {
                Transform instance = MakeInstance();
                instance.gameObject.SetActive(false);
                despawned.Add(instance);
            }
        }

        /// <summary>
        /// An active instance under the pool, placed at pos/rot (or where the prefab is); null
        /// when limitInstances is reached without limitFIFO.
        /// </summary>
        internal Transform Spawn(bool placed, Vector3 pos, Quaternion rot)
        {
            DropDestroyed();
            Transform instance;
            if (despawned.Count > 0)
            {
                instance = despawned[0];
                despawned.RemoveAt(0);
            }
            else if (limitInstances && spawned.Count >= limitAmount)
            {
                if (!limitFIFO || spawned.Count == 0)
                {
                    Debug.Log("SpawnPool " + spawnPool.poolName + ": " + prefab.name + " reached its limit of " + limitAmount);
                    return null;
                }
                instance = spawned[0];
                spawnPool.Despawn(instance);
                despawned.Remove(instance);
            }
            else
            {
                instance = MakeInstance();
            }

            spawned.Add(instance);
            instance.parent = spawnPool.transform;
            instance.position = placed ? pos : prefab.position;
            instance.rotation = placed ? rot : prefab.rotation;
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>Moves a spawned instance to the despawned list; false if it is not spawned here.</summary>
        internal bool Release(Transform instance)
        {
            if (!spawned.Remove(instance))
            {
                return false;
            }
            despawned.Add(instance);
            return true;
        }

        internal bool Owns(Transform instance)
        {
            return spawned.Contains(instance) || despawned.Contains(instance);
        }

        private Transform MakeInstance()
        {
            GameObject clone = (GameObject)Object.Instantiate(prefab.gameObject);
            madeCount++;
            clone.name = prefab.name + madeCount.ToString("000");
            clone.transform.parent = spawnPool.transform;
            return clone.transform;
        }

        // Instances destroyed by someone else (e.g. with a parent they were moved under) are forgotten.
        private void DropDestroyed()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
        }
    }
}
