/*
 * DelayCall runs a callback once after a delay in seconds, counted on the given Updater's frames
 * (or GlobalTimer's when none is given). The T4M checks tell scene meshes made from a terrain,
 * whose materials use T4M shaders.
 */
using UnityEngine;

public static class Utils
{
    public delegate void DELAY_FUNC(object param);

    public static void DelayCall(float delay, DELAY_FUNC func, object param = null, Updater updater = null)
    {
        float elapsed = 0f;
        if (updater != null)
        {
            Updater.ON_UPDATE tick = null;
            tick = dt =>
            {
                elapsed += dt;
                if (elapsed < delay)
                    return;
                updater.onUpdate -= tick;
                func(param);
            };
            updater.onUpdate += tick;
        }
        else
        {
            System.Action<float> tick = null;
            tick = dt =>
            {
                elapsed += dt;
                if (elapsed < delay)
                    return;
                GlobalTimer.Instance.update -= tick;
                func(param);
            };
            GlobalTimer.Instance.update += tick;
        }
    }

    public static bool MatIsTransformFromTerrain(Material mat)
    {
        return mat != null && mat.shader != null && mat.shader.name.Contains("T4M");
    }

    public static bool ObjectIsTransformFromTerrain(GameObject obj)
    {
        return obj != null && obj.renderer != null && MatIsTransformFromTerrain(obj.renderer.sharedMaterial);
    }
}
