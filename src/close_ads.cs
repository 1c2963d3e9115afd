using UnityEngine;

public class close_ads : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnMouseDown ()
	{
	
		GameObject imgWeb = GameObject.Find ("www");
		imgWeb.SetActive(false);
	}
}
