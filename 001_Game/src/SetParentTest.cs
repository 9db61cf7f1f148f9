using UnityEngine;
using Game.Asset;

public class SetParentTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
    transform.SetParent(null);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
