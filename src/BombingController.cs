/*
 * Makes a pressable button that calls the player's bombing once per press and turns opaque while
 * held, then fades back to faint on release; it also shows the touch count on screen.
 */
using UnityEngine;

public class BombingController : MonoBehaviour {
	public PlayerScript player;
	private int count;

	/// <summary>
	/// Is false from press to release, so holding the button down triggers bombing only once.
	/// </summary>
	private bool enable = true;
	void Start () {
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.3f, "time", 0));
	}
	
	void Update () {
		count = Input.touchCount;
	}
	
	void OnMouseDown(){
		if (enable) {
			enable=false;
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", 0));
			player.bombing();
		}
	}
	
	void OnMouseUp(){
		if (!enable) {
			enable=true;
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.3f, "time", 0.2));
		}
	}

	void OnGUI() {
		GUI.Label(new Rect(10f, 10f, 100f, 20f), "elverio " + count);
	}
}
