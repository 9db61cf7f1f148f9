/*
 * Extension helpers used across the game. The *Ext setters only touch the engine when the value
 * changes; the XZ helpers measure on the ground plane, ignoring height; GetValue reads a
 * dictionary and gives the type's default for a missing key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class UtilsExtends
{
    /// <summary>A holder object for the player's model, kept across scenes.</summary>
    public static GameObject m_kPlayer;

    public static void SetActiveExt(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
            go.SetActive(active);
    }

    /// <summary>Hides or shows an object by its scale, leaving it active.</summary>
    public static void SetActiveZExt(this GameObject go, bool active)
    {
        if (go != null)
            go.transform.localScale = active ? Vector3.one : Vector3.zero;
    }

    public static void SetParentExt(this Transform trans, Transform parent, bool worldPositionStays = true)
    {
        if (trans != null && trans.parent != parent)
            trans.SetParent(parent, worldPositionStays);
    }

    public static void SetParentExt(this GameObject go, Transform parent, bool worldPositionStays = true)
    {
        if (go != null)
            go.transform.SetParentExt(parent, worldPositionStays);
    }

    public static void SetParentExt(this GameObject go, GameObject parent, bool worldPositionStays = true)
    {
        if (go != null)
            go.transform.SetParentExt(parent == null ? null : parent.transform, worldPositionStays);
    }

    public static void SetLayer(this GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
            child.gameObject.SetLayer(layer);
    }

    public static GameObject GetChildObject(this GameObject go, string name)
    {
        Transform child = go.transform.Find(name);
        return child == null ? null : child.gameObject;
    }

    public static void ResetLocalPosition(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
    }

    public static void ResetLocalScale(this GameObject go)
    {
        go.transform.localScale = Vector3.one;
    }

    public static void ResetAll(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    public static void Destroy(this UnityEngine.Object obj)
    {
        if (obj != null)
            UnityEngine.Object.Destroy(obj);
    }

    /// <summary>Destroys an object right away, for models kept out of the scene by the cache.</summary>
    public static void DestoryRawGO(GameObject go)
    {
        if (go != null)
            UnityEngine.Object.DestroyImmediate(go);
    }

    public static void DestoryChild(this GameObject go)
    {
        for (int i = go.transform.childCount - 1; i >= 0; i--)
            UnityEngine.Object.Destroy(go.transform.GetChild(i).gameObject);
    }

    public static UnityEngine.Object Instantiate(this UnityEngine.Object obj)
    {
        return UnityEngine.Object.Instantiate(obj);
    }

    public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        TValue value;
        if (dic != null && key != null && dic.TryGetValue(key, out value))
            return value;
        return default(TValue);
    }

    /// <summary>Every piece of text found between an open and a close char, e.g. "{1,2}|{3,4}" gives "1,2" and "3,4".</summary>
    public static void ColleteContentBetweenChars(this string str, char open, char close, out List<string> contents)
    {
        contents = new List<string>();
        if (string.IsNullOrEmpty(str))
            return;
        int start = -1;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == open)
                start = i + 1;
            else if (str[i] == close && start >= 0)
            {
                contents.Add(str.Substring(start, i - start));
                start = -1;
            }
        }
    }

    public static float DistanceOnXZ(this Vector3 a, Vector3 b)
    {
        return Mathf.Sqrt(DistanceOnXZSquare(a, b));
    }

    public static float DistanceOnXZSquare(this Vector3 a, Vector3 b)
    {
        float dx = a.x - b.x;
        float dz = a.z - b.z;
        return dx * dx + dz * dz;
    }

    /// <summary>The unit direction from a to b on the ground plane.</summary>
    public static Vector3 DirOnXZ(this Vector3 a, Vector3 b)
    {
        Vector3 dir = new Vector3(b.x - a.x, 0f, b.z - a.z);
        return dir.normalized;
    }

    /// <summary>The cosine of the angle between two directions on the ground plane.</summary>
    public static double DotOnXZ(Vector3 a, Vector3 b)
    {
        return Vector3.Dot(new Vector3(a.x, 0f, a.z).normalized, new Vector3(b.x, 0f, b.z).normalized);
    }

    /// <summary>The angle in degrees (0..180) between two directions on the ground plane.</summary>
    public static float AngleOnXZ(Vector3 a, Vector3 b)
    {
        return Vector3.Angle(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z));
    }

    /// <summary>The nearest walkable point to pos; false when there is none close by.</summary>
    public static bool IsPosAvailable(Vector3 pos, out Vector3 available)
    {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(pos, out hit, 1f, -1))
        {
            available = hit.position;
            return true;
        }
        available = pos;
        return false;
    }

    /// <summary>A random point on the ground plane within radius of center.</summary>
    public static Vector3 RandomPos(Vector3 center, float radius)
    {
        Vector2 offset = UnityEngine.Random.insideUnitCircle * radius;
        return new Vector3(center.x + offset.x, center.y, center.z + offset.y);
    }

    public static void AccumulateValue(float[] values, int index, float value)
    {
        values[index] += value;
    }

    /// <summary>"x,y,z" (or "x,z"), each number read back by BTTool.StrToList as the same float.</summary>
    public static string Vec3ToStr(Vector3 v, bool withY)
    {
        return withY ? FloatToStr(v.x) + "," + FloatToStr(v.y) + "," + FloatToStr(v.z) : FloatToStr(v.x) + "," + FloatToStr(v.z);
    }

    // The shortest form that reads back as the same float, with ".0" where it would read as a whole number.
    private static string FloatToStr(float f)
    {
        string s = f.ToString("R");
        return int.TryParse(s, out _) ? s + ".0" : s;
    }

    /// <summary>Seconds since 1970-01-01 UTC.</summary>
    public static long GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static void RaycastHitArraySortOnDis(RaycastHit[] hits)
    {
        Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
    }
}
