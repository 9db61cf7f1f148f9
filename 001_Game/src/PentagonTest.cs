using UnityEngine;
using Game.UI.UIComponent;

public class PentagonTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var c = GetComponent<KPentagon>();
		c.SetValues(0.3f, 0.4f, 0.5f, 0.6f, 0.7f);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
