// Stand-in for PathologicalGames' SpawnPool (the PoolManager pooling library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// A pool of prefab instances, a component on its own GameObject (instances live under it).
    /// Spawn reuses a despawned instance or instantiates the prefab, activates it and broadcasts
    /// OnSpawned(pool); Despawn broadcasts OnDespawned(pool) and deactivates it. Spawning a
    /// prefab name the pool does not have (its art is missing here) pools a blank placeholder
    /// prefab of that name (HeadlessEngine.CreatePlaceholderAsset), so the start can give the
    /// instances their scripts.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

        private readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        void Awake()
        {
            // A pool placed on a scene object is named after it ("xPool" -> "x").
            if (string.IsNullOrEmpty(poolName))
            {
                string objectName = gameObject.name;
                poolName = objectName.EndsWith("Pool") ? objectName.Substring(0, objectName.Length - 4) : objectName;
                PoolManager.Pools.Add(this);
            }
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            string prefabName = prefabPool.prefab.name;
            if (prefabPools.ContainsKey(prefabName))
            {
                Debug.Log("SpawnPool " + poolName + ": already has a prefab pool for " + prefabName);
                return;
            }
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabName, prefabPool);
            prefabPool.Preload();
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(GetPrefabPool(prefabName), false, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return Spawn(GetPrefabPool(prefabName), true, pos, rot);
        }

        public void Despawn(Transform instance)
        {
            foreach (PrefabPool prefabPool in prefabPools.Values)
            {
                if (prefabPool.Owns(instance))
                {
                    if (prefabPool.Release(instance))
                    {
                        instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
                        instance.parent = transform;
                        instance.gameObject.SetActive(false);
                    }
                    return;
                }
            }
            Debug.Log("SpawnPool " + poolName + ": " + instance.name + " was not spawned from this pool");
        }

        private Transform Spawn(PrefabPool prefabPool, bool placed, Vector3 pos, Quaternion rot)
        {
            Transform instance = prefabPool.Spawn(placed, pos, rot);
            if (instance != null)
            {
                instance.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            }
            return instance;
        }

        private PrefabPool GetPrefabPool(string prefabName)
        {
            PrefabPool prefabPool;
            if (prefabPools.TryGetValue(prefabName, out prefabPool) && prefabPool.prefab != null)
            {
                return prefabPool;
            }
            Debug.Log("SpawnPool " + poolName + ": no prefab " + prefabName + "; pooling a blank one (missing art)");
            prefabPool = new PrefabPool(HeadlessEngine.CreatePlaceholderAsset(prefabName).transform);
            prefabPool.preloadAmount = 0;
            prefabPools.Remove(prefabName);
            CreatePrefabPool(prefabPool);
            return prefabPool;
        }
    }
}
