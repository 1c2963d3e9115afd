/*
 * Copies a rank string and a time in seconds into two text meshes every frame, formatting the time
 * as clock text.
 */
using UnityEngine;

public class ScoreItem : MonoBehaviour {

	public string stt;
	public int time;
	public TextMesh stt_;
	public TextMesh time_;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		stt_.text = stt;
		time_.text = FormatTime(time) + string.Empty;
	}
	public string FormatTime(float Time)
	{
		// 3725 gives secs 5, mins 2 and hour 1, so the text is "01:02:05"; under an hour it is
		// just "mm:ss".
		float secs = Time % 60;
		float mins =  ( ( Time - secs ) / 60 ) % 60;
		float hour = ( Time - ( secs + mins * 60 ) ) / 3600 % 60;
		if (hour == 0) {
			return mins.ToString ("00") + ":" + secs.ToString ("00");
		} else {
			return hour.ToString ("00") + ":" + mins.ToString ("00") + ":" + secs.ToString ("00");
		}
		
	}
}
