using UnityEngine;

public class JoyJoy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only the first touch, and only at the moment it begins, is tested.
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray)){
						GetComponent<GUIText>().text = "elverio";
				}
			}
		}
	}
}
