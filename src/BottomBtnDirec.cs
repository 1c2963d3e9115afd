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
    /// The key flag is only ever set to true here, so something else must clear it on release.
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
}
