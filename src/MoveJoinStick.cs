using UnityEngine;

/// <summary>
/// Holds the on-screen direction buttons' key flags; BottomBtnDirec sets them through inst.
/// </summary>
public class MoveJoinStick : MonoBehaviour {
	public static MoveJoinStick inst;
	public bool key_left;
	public bool key_right;
	public bool key_up;
	public bool key_down;

	void Awake () {
		inst = this;
	}
}
