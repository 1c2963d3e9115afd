// Stand-in for the mobile joystick asset's Joystick script, as the game uses it: a touch pad whose
// tapCount is the tap count of a touch inside its GUITexture, 0 when there is none.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public bool touchPad;
	public int tapCount;

	void Update()
	{
		tapCount = 0;
		GUITexture gui = GetComponent<GUITexture>();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (gui != null && gui.HitTest(touch.position)) tapCount = touch.tapCount;
		}
	}
}
