// Stand-in for EZ Pooling: Spawn reuses a despawned copy of the prefab or makes one; Despawn puts it back.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public static class EZ_PoolManager
    {
        static Dictionary<Transform, Transform> prefabs = new Dictionary<Transform, Transform>();
        static Dictionary<Transform, Stack<Transform>> despawned = new Dictionary<Transform, Stack<Transform>>();

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            Transform t;
            if (despawned.TryGetValue(prefab, out Stack<Transform> pool) && pool.Count > 0)
            {
                t = pool.Pop();
                t.gameObject.SetActive(true);
            }
            else
            {
                t = Object.Instantiate(prefab.gameObject).transform;
                prefabs[t] = prefab;
            }
            t.position = position;
            t.rotation = rotation;
            return t;
        }

        public static void Despawn(Transform t)
        {
            t.gameObject.SetActive(false);
            if (!despawned.ContainsKey(prefabs[t])) despawned[prefabs[t]] = new Stack<Transform>();
            despawned[prefabs[t]].Push(t);
        }
    }
}
