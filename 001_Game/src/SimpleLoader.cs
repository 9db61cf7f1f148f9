/*
 * A plain WWW loader on the Driver object (GameTools.simpleLoader): Load fetches the URLs one
 * after another in a coroutine and hands each finished WWW to onLoaded, one that failed also to
 * onError; onComplete runs once all are done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleLoader : MonoBehaviour
{
    public void Load(List<string> urls, Action<WWW> onLoaded, Action onComplete, Action<WWW> onError)
    {
        StartCoroutine(LoadAll(new List<string>(urls), onLoaded, onComplete, onError));
    }

    private IEnumerator LoadAll(List<string> urls, Action<WWW> onLoaded, Action onComplete, Action<WWW> onError)
    {
        foreach (string url in urls)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Logger.LogError("下载失败: " + url + " " + www.error);
                if (onError != null)
                    onError(www);
            }
            if (onLoaded != null)
                onLoaded(www);
        }
        if (onComplete != null)
            onComplete();
    }
}
