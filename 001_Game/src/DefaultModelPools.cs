/*
 * The stand-in model an entity shows while its real model loads (EntityBase.CreateDefaultModel):
 * an empty GameObject that gives the entity a position and a collider from the first frame.
 * Recycled ones wait, inactive, under a root kept across scenes; ReleaseAll destroys them when a
 * scene is left.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DefaultModelPools
{
    private const string ROOT_NAME = "DefaultModelPools";
    private const string MODEL_NAME = "Default Model";

    private static Stack<GameObject> ms_kPool = new Stack<GameObject>();
    private static GameObject ms_kRoot = null;

    public static GameObject GetGameObject()
    {
        while (ms_kPool.Count > 0)
        {
            GameObject kGO = ms_kPool.Pop();
            if (kGO == null)
                continue;   // destroyed with its scene
            kGO.transform.parent = null;
            kGO.SetActive(true);
            return kGO;
        }
        return new GameObject(MODEL_NAME);
    }

    public static void RecycleGameObject(GameObject kGO)
    {
        if (kGO == null)
            return;

        if (ms_kRoot == null)
        {
            ms_kRoot = new GameObject(ROOT_NAME);
            Object.DontDestroyOnLoad(ms_kRoot);
        }
        kGO.SetActive(false);
        kGO.name = MODEL_NAME;
        kGO.transform.parent = ms_kRoot.transform;
        ms_kPool.Push(kGO);
    }

    public static void ReleaseAll()
    {
        while (ms_kPool.Count > 0)
        {
            GameObject kGO = ms_kPool.Pop();
            if (kGO != null)
                GameObjectExt.Destroy(kGO);
        }
    }
}
