using UnityEngine;

public class more : MonoBehaviour {
	public string URL;
	// Use this for initialization
	void Start () {
		// Start overwrites any URL set in the Inspector.
		URL = "http://redirect.example/com.example.game";
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}




	void 	OnMouseDown ()
	{
		Application.OpenURL (URL + "&device=UNITY_ANDROID");
			
	}
}
