using UnityEngine;

/// <summary>
/// Attached next to CameraFollow. "Next" moves to the following player and wraps around. "Pause"
/// toggles timeScale.
/// </summary>
public class ButtonGUI : MonoBehaviour {

	CameraFollow mainCamera;
	bool gamePause;
	string txtPause = "Pause";
	// Use this for initialization
	void Start () {
		mainCamera = GetComponent<CameraFollow>();
	}
	void OnGUI(){
		if(GUI.Button(new Rect(Screen.width - 10 - 50,10,50,30),"Next")){
			
			int indexPlayerpos = 0;
			foreach(PlayerScript p in GameSetup.listPlayers){
				// If the followed player is not found, or the camera follows none, the index runs
				// past the end and then wraps to 0.
				if(mainCamera.player != null && p.name == mainCamera.player.GetComponent<PlayerScript>().name){
					break;
				}
				indexPlayerpos +=1;
			}
			if((indexPlayerpos +1) >= GameSetup.listPlayers.Count){
				indexPlayerpos = 0;
			}else{
				indexPlayerpos+=1;
			}
			
			mainCamera.player = GameSetup.listPlayers.ToArray()[indexPlayerpos].gameObject.transform;
			
			
		}
		if(GUI.Button(new Rect(Screen.width - 10 - 50 - 60,10,50,30),txtPause)){
			gamePause = !gamePause;
			if(gamePause){
				// At timeScale 0, FixedUpdate stops, so the camera and bombs freeze, while OnGUI
				// still runs.
				Time.timeScale = 0;
			}else{
				Time.timeScale = 1;
			}
			
		}
	}
}
