/*
 * Turns a touch inside this texture into an on-screen joystick and hands it to the matching
 * player's script. id keeps the spawning finger, so no second joystick appears until every touch
 * ends and the joystick is destroyed.
 */
using UnityEngine;
public class ClickWindow : MonoBehaviour {
	GUITexture myImg;
	public GameObject objJoystickPrefab;
	public int id=-1;
	void Start () {
		myImg=GetComponent<GUITexture>();
		// Covers the full screen height and all but a 197-pixel strip on the right.
		guiTexture.pixelInset = new Rect( 0, 0, Screen.width-197, Screen.height );
	}
	
	void Update () {
		int countTouch=Input.touchCount;
		if(countTouch==0){
			id=-1;
			GameObject objJoystickLeftFind=GameObject.Find ("Joystick Left");
			if(objJoystickLeftFind!=null){
				Destroy(objJoystickLeftFind.gameObject);
			}
			
			GameObject objJoystickLeftFindTag=GameObject.FindGameObjectWithTag ("Joystick Left");
			if(objJoystickLeftFindTag!=null){
				Destroy(objJoystickLeftFindTag.gameObject);
			}
			
			
		}else{
			for(int i=0;i<countTouch;i++){
				Touch tc=Input.GetTouch(i);
				if(myImg.HitTest(tc.position) && id==-1){
					id=tc.fingerId;
					GameObject objClick=Instantiate(objJoystickPrefab) as GameObject;
					// A 194-pixel square centred on the touch, since 97 is half its side.
					objClick.GetComponent<GUITexture>().pixelInset = new Rect ( tc.position.x-97, tc.position.y-97, 194, 194 );
					objClick.name="Joystick Left";
					objClick.tag="Joystick Left";
					GameObject[] players=GameObject.FindGameObjectsWithTag("Player");
					foreach(GameObject obj in players){
						PlayerScript pScript=obj.GetComponent<PlayerScript>();
						// Only the player whose name matches the first entry gets the joystick.
						if(pScript.name==GameSetup.namePlayer[0]){
							pScript.joystick=objClick.GetComponent<CustomJoystick>();
							iTween.FadeTo(pScript.objDegressDirection,1,1);
							break;
						}
					}
				}
			}
		}
	}
	
}
