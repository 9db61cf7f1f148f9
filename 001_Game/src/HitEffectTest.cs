using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour; every Unity message handler here is empty.
/// </summary>
public class HitEffectTest : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
