using UnityEngine;

/// <summary>
/// The on-screen stick that ClickWindow creates where a touch begins. It follows that touch
/// (ClickWindow.id): position is the touch's offset from the centre of the stick, 1 at its edge and
/// kept within the unit circle; degress is the offset's angle, turning clockwise from the right.
/// </summary>
public class CustomJoystick : MonoBehaviour {

	public Vector2 position;
	public float degress;
	public string direction = "idle";

	GUITexture gui;
	JoystickAnalog analog;

	void Start () {
		gui = GetComponent<GUITexture>();
		analog = GetComponentInChildren<JoystickAnalog>();
	}

	void Update () {
		int id = GameSetup.clickWindow.GetComponent<ClickWindow>().id;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch tc = Input.GetTouch(i);
			if (tc.fingerId != id) {
				continue;
			}
			Rect r = gui.pixelInset;
			Vector2 offset = tc.position - r.center;
			offset = new Vector2(offset.x / (r.width / 2), offset.y / (r.height / 2));
			if (offset.magnitude > 1) {
				offset = offset.normalized;
			}
			position = offset;
			analog.setPos(offset.x * r.width / 2, offset.y * r.height / 2);

			if (offset == Vector2.zero) {
				direction = "idle";
				continue;
			}
			// Same angle ranges as JoystickController: 270 is up, 90 is down.
			degress = (360 - Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg) % 360;
			if (degress >= 45 && degress <= 135)
				direction = "down";
			if (degress >= 135 && degress <= 225)
				direction = "left";
			if (degress >= 225 && degress <= 315)
				direction = "up";
			if (degress >= 315 || degress <= 45)
				direction = "right";
		}
	}
}
