/*
 * Clones a prefab through the engine and parents the copy under the given transform.
 */
using UnityEngine;

public static class Util
{
    public static GameObject InstantiateOnParent(GameObject prefab, Transform parent)
    {
        GameObject instance = GameObject.Instantiate(prefab);
        instance.transform.parent = parent;
        return instance;
    }
}
