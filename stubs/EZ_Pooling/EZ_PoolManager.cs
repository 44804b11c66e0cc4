// Stand-in for the EZ Pooling package: reuses despawned copies of a prefab.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public static class EZ_PoolManager
    {
        static Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        static Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            if (!despawned.TryGetValue(prefab, out List<Transform> free)) despawned[prefab] = free = new List<Transform>();
            free.RemoveAll(t => t == null);
            Transform item;
            if (free.Count > 0)
            {
                item = free[0];
                free.RemoveAt(0);
                item.position = position;
                item.rotation = rotation;
                item.gameObject.SetActive(true);
            }
            else
            {
                item = Object.Instantiate(prefab, position, rotation);
                prefabOf[item] = prefab;
            }
            item.gameObject.SendMessage("OnSpawned");
            return item;
        }

        public static void Despawn(Transform item)
        {
            if (!item.gameObject.activeSelf) return;
            item.gameObject.SendMessage("OnDespawned");
            item.gameObject.SetActive(false);
            if (prefabOf.TryGetValue(item, out Transform prefab)) despawned[prefab].Add(item);
        }
    }
}
