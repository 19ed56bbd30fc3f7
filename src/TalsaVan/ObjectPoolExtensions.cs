/*
 * Keeps reusable copies of prefab components in CObjectPool.Pools, keyed by the prefab itself.
 * Spawn first makes sure the pool exists by calling CreatePool with a count of zero. It then takes
 * the oldest free copy or instantiates a new one, lists it as spawned and activates it at the
 * position. Recycle deactivates a spawned copy and moves it back to Free, where the next Spawn
 * finds it.
 */
using UnityEngine;

namespace TalsaVan {
    public static class ObjectPoolExtensions {
        public static void CreatePool<T>(T prefab, int count) where T : Component {
            CObjectPool pool;
            if (!CObjectPool.Pools.TryGetValue(prefab, out pool))
                CObjectPool.Pools[prefab] = pool = new CObjectPool();
            for (int i = 0; i < count; i++) {
                T obj = (T)Object.Instantiate(prefab);
                obj.gameObject.SetActive(false);
                pool.Free.Add(obj);
            }
        }

        // A free copy, or a new one when none is free, placed at position and active.
        public static T Spawn<T>(this T prefab, Vector3 position) where T : Component {
            CreatePool(prefab, 0);
            CObjectPool pool = CObjectPool.Pools[prefab];
            T obj;
            if (pool.Free.Count == 0) {
                obj = (T)Object.Instantiate(prefab);
            } else {
                obj = (T)pool.Free[0];
                pool.Free.RemoveAt(0);
            }
            pool.Spawned.Add(obj);
            obj.transform.position = position;
            obj.gameObject.SetActive(true);
            return obj;
        }

        public static void Recycle<T>(this T obj) where T : Component {
            foreach (CObjectPool pool in CObjectPool.Pools.Values) {
                // An object that is in no pool's Spawned list is left active and untouched.
                if (pool.Spawned.Remove(obj)) {
                    obj.gameObject.SetActive(false);
                    pool.Free.Add(obj);
                }
            }
        }
    }
}
