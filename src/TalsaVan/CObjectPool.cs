using System.Collections.Generic;
using UnityEngine;

namespace TalsaVan {
    // The copies of one prefab: those free to spawn and those out.
    public class CObjectPool {
        public static Dictionary<Component, CObjectPool> Pools = new Dictionary<Component, CObjectPool>();

        public List<Component> Free = new List<Component>();
        public List<Component> Spawned = new List<Component>();
    }
}
