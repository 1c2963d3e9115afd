/*
 * Handles all named buttons: CustomButton's mouse-up calls complete, which switches on the
 * GameObject's name to load scenes, show or hide panels, pause or resume through Time.timeScale,
 * cycle the followed player, flip GameSave audio flags (AudioBG reads audioMusic each frame) and
 * open or page the high-score panel.
 */
using UnityEngine;

public class ButtonClick : CustomButton {
	/// <summary>
	/// isOnOff must be set before base.Start, which picks the off or normal sprite from it, so the
	/// music and sound toggles open showing the saved state.
	/// </summary>
	public override void Start () {
		if(name == "btMusic"){
			isOnOff = GameSave.audioMusic;
		}
		
		if(name == "btSound"){
			
			isOnOff = GameSave.audioSound;
		}
		base.Start();
	}
	//hàm đk gởi đến mỗi lần click
	public override void complete(){
		base.complete ();

		switch(name){
		case "btPlayMain":
			Application.LoadLevel("setup");break;
		case "btOptionMain":
			
			// A timeScale of 0 pauses play while the panel is open; the matching back button sets
			// it to 1 again.
			Time.timeScale =0 ;
			Camera.main.transform.Find("Option").gameObject.SetActive (true);break;
		case "btBackOptionMain":
			
			Time.timeScale =1 ;
			this.transform.parent.gameObject.SetActive (false);break;
		case "btCredits":

			Time.timeScale =0 ;
			Camera.main.transform.Find("Credits").gameObject.SetActive (true);break;
		
		case "btBackCredits":
			Time.timeScale =1 ;
			Camera.main.transform.Find("Credits").gameObject.SetActive (false);break;
		
		case "btVisitWeb":
			Application.OpenURL("http://studio.example");break;
		
		case "btMoreGame":break;
		
		case "btBackMain":
			Application.LoadLevel("main");break;
		
		case "btPlaySetting":
			//cập nhật số lượng enemy
			Time.timeScale = 1;
			// The selector index is zero-based, so index 0 stores one enemy. The map index is the
			// selected level's nameMap parsed as an integer.
			GameSave.enemyQuatity = GameObject.Find("enemies_quantity").GetComponent<TargetButton>().index +1;
			GameSave.indexMap = int.Parse(GameMap.Levels[GameObject.Find("MapMini").GetComponent<TargetButton>().index].nameMap);
			Application.LoadLevel("play");break;
		
		case "btReplay":
			Time.timeScale = 1;
			Application.LoadLevel("play");break;
		
		case "btNextPlayer":
			CameraFollow cameraF = Camera.main.GetComponent<CameraFollow>();
			// Cycles the camera through GameSetup.listPlayers with wraparound: with three players,
			// following index 2 gives 0. With no player followed it moves to index 1, or 0 if
			// there is only one player; a player not in the list (IndexOf gives -1) leads to 0.
			int index = 0;
			if(cameraF.player == null){
				index =0;
			}else{
				PlayerScript script = 	cameraF.player.GetComponent<PlayerScript>();
				 index = GameSetup.listPlayers.IndexOf(script);
			}
			if(index+1 >= GameSetup.listPlayers.Count){
				index = 0;
			}else{
				index++;
			}
			cameraF.player = GameSetup.listPlayers.ToArray()[index].gameObject.transform ;
			break;
		case "btOptionPlay":
			Time.timeScale = 0 ;
			Camera.main.transform.Find("Option").gameObject.SetActive (true);
			Camera.main.transform.Find("Button").gameObject.SetActive(false);
			GameSetup.clickWindow.SetActive(false);
			break;
		case "btBackOption":
			Time.timeScale = 1 ;
			this.transform.parent.gameObject.SetActive (false);
			Camera.main.transform.Find("Button").gameObject.SetActive(true);
			GameSetup.clickWindow.gameObject.SetActive(true);
			break;
		case "btBackPlay":Application.LoadLevel("setup");
			break;
		case "btMusic":
			GameSave.audioMusic = !GameSave.audioMusic;break;
		
		case "btSound":
			GameSave.audioSound = !GameSave.audioSound;
			break;
		
		case "btDone":				
			
			Application.LoadLevel("setup");
		break;
		//highscore
		case "btBackHighScore":
			Destroy(transform.parent.gameObject);
			break;
		case "btHighScore":
			GameObject objHighScore = Resources.Load<GameObject>("Prefabs/HighScore/HighScore");
			GameObject highScore = Instantiate(objHighScore) as GameObject;
			highScore.transform.parent = Camera.main.transform;
			highScore.transform.localScale = new Vector2(0.8f,0.8f);
			highScore.transform.localPosition = new Vector3(0,0,highScore.transform.localPosition.z -100);
			// Opened from the Option panel, its buttons get click order 2, so CustomButton.Update
			// enables their colliders only while currentOrderClick is 2. Releasing the back button
			// sets currentOrderClick to 1.
			if(transform.parent.name.Equals("Option")){
				highScore.transform.Find("btNextHighScore").GetComponent<ButtonClick>().orderClick = 2;
				highScore.transform.Find("btPreviewHighScore").GetComponent<ButtonClick>().orderClick = 2;
				highScore.transform.Find("btBackHighScore").GetComponent<ButtonClick>().orderClick = 2;
				highScore.transform.Find("btBackHighScore").GetComponent<ButtonClick>().orderClickChange = 1;
			}
			
			break;
		case "btNextHighScore":
			HighScore._this.showNext(); 
			break;
		case "btPreviewHighScore":
			HighScore._this.showPreview();
			break;
		case "":
			break;
		}

	}
	public override void OnMouseDown ()
	{
		base.OnMouseDown ();
		if(GameSave.audioSound){
		SoundController._this.clickButton ();
		}
	}
}
