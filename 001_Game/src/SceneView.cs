/*
 * Prepares a loaded scene. On Awake it static-batches the child named "scene" while keeping the
 * props listed in PropsProxy inactive, then reactivates them. On Start it starts the sound of
 * every AnimationScript under the object, including inactive ones. When the "scene" child is
 * missing, it logs an error and does not batch.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class SceneView : MonoBehaviour
{
    // Use this for initialization
    private void Awake()
    {
        int pId = 0;
        int propsCount = 0;
        // Without a PropsProxy, propsCount stays 0 and both prop loops are skipped.
        PropsProxy propObj = this.gameObject.GetComponent<PropsProxy>();
        Transform tra = this.gameObject.transform.FindChild("scene");
        if (tra != null)
        {
            GameObject go;
            if (propObj != null)
                propsCount = propObj.propsCount;
            for (pId = 0; pId < propsCount; pId++)
            {
                go = propObj.propValues[pId] as GameObject;
                if (go != null)
                    go.SetActiveExt(false);
            }
            // The props are inactive only while this combine runs and are activated again
            // afterwards.
            StaticBatchingUtility.Combine(tra.gameObject);
            for (pId = 0; pId < propsCount; pId++)
            {
                go = propObj.propValues[pId] as GameObject;
                if (go != null)
                    go.SetActiveExt(true);
            }
            go = null;
            propObj = null;
            tra = null;
        }
        else
        {
            Logger.LogError("场景没有scene节点啊啊啊啊啊啊啊～～～～～");
        }
    }

    private void Start()
    {
        Component[] arrScript = this.gameObject.GetComponentsInChildren(typeof(AnimationScript), true);
        for (int i = 0; i < arrScript.Length; ++i)
        {
            AnimationScript script = arrScript[i] as AnimationScript;
            if (string.IsNullOrEmpty(script.strSoundName) == true)
            {
                continue;
            }

            // Scripts with an empty or null sound name are skipped.
            SoundManager.Instance.PlaySound(script.strSoundName, 1, script.gameObject, true, true);
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }
}
