/*
 * Keeps one static instance. While the component is enabled, it issues native plugin event 7 at
 * the end of every frame to advance video decoding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace OBDAVIA
{
    public class MobileMovieManager : MonoBehaviour
    {
        public static MobileMovieManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void OnEnable()
        {
            // The coroutine is started and stopped by its string name, so disabling the component
            // halts the loop and enabling restarts it.
            StartCoroutine("DecodeCoroutine");
        }

        private void OnDisable()
        {
            StopCoroutine("DecodeCoroutine");
        }

        IEnumerator DecodeCoroutine()
        {
            while (true)
            {
                // Waiting for the end of the frame puts the plugin call after that frame has
                // rendered.
                yield return new WaitForEndOfFrame();
                GL.IssuePluginEvent(7);
            }
        }
    }
}
