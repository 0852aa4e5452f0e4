/*
 * Lazily creates one shared loader that instantiates prefabs from Resources. When the caller asks,
 * it keeps each loaded prefab in a path-keyed cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ARGame
{
    //资源加载: loads a prefab from Resources and returns its copy; the prefab is kept when asked
    public class ResourcesMgr
    {
        private static ResourcesMgr instance;
        private Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        public static ResourcesMgr GetInstance()
        {
            if (instance == null)
            {
                instance = new ResourcesMgr();
            }
            return instance;
        }

        public GameObject LoadAsset(string path, bool isCache)
        {
            GameObject prefab;
            // A cached path is reused even when isCache is false, while an uncached path is loaded
            // again on every call.
            if (!cache.TryGetValue(path, out prefab))
            {
                prefab = Resources.Load<GameObject>(path);
                if (isCache) cache[path] = prefab;
            }
            return Object.Instantiate(prefab);
        }
    }
}
