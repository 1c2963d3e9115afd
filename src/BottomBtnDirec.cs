using UnityEngine;
public enum DirecButton{
	LEFT,
	UP,
	RIGHT,
	DOWN
}
public class BottomBtnDirec : MonoBehaviour {
    public DirecButton btnDirec;
    /// <summary>
    /// A press on the button's collider sets isStay and, while it holds, its direction's key flag;
    /// letting go clears both.
    /// </summary>
    public bool isStay;//is button is press

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(isStay){
			if(btnDirec == DirecButton.LEFT){
				MoveJoinStick.inst.key_left = true;
			}else if(btnDirec == DirecButton.RIGHT){
				MoveJoinStick.inst.key_right = true;
			}else if(btnDirec == DirecButton.UP){
				MoveJoinStick.inst.key_up = true;
			}else if(btnDirec == DirecButton.DOWN){
				MoveJoinStick.inst.key_down = true;
			}
		}
	}

	void OnMouseDown () {
		isStay = true;
	}

	void OnMouseUp () {
		isStay = false;
		if(btnDirec == DirecButton.LEFT){
			MoveJoinStick.inst.key_left = false;
		}else if(btnDirec == DirecButton.RIGHT){
			MoveJoinStick.inst.key_right = false;
		}else if(btnDirec == DirecButton.UP){
			MoveJoinStick.inst.key_up = false;
		}else if(btnDirec == DirecButton.DOWN){
			MoveJoinStick.inst.key_down = false;
		}
	}
}
