using UnityEngine;

public class TxtLose : MonoBehaviour
{

	private TextMesh txt;
	private MeshRenderer txtRen ;
	void Start () {
	
		txt = GetComponent<TextMesh>();
		txtRen =  GetComponent<MeshRenderer>();
		txtRen.sortingLayerName = "joystick";
		txtRen.sortingOrder = 3;
		txt.text = "Time: "+FormatTime(GameSetup.timePlay);
	
	
	}
	
	// Update is called once per frame
	void Update () {
	

	
	}

	/// <summary>
	/// Formats whole seconds as MM:SS, or HH:MM:SS once an hour is reached; 3725 gives 01:02:05.
	/// A part second is dropped, as the high-score board records it: 59.8 gives 00:59.
	/// </summary>
	public string FormatTime(float Time)
	{
		Time = (int)Time;
		float S = Time % 60;
		float M = (Time - S) / 60 % 60;
		float H = ((Time - (S + M * 60)) / 3600) % 60;
		if (H == 0)
		{
			
			return M.ToString("00") + ":" + S.ToString("00");
		}
		else
		{
			
			return H.ToString("00") + ":" + M.ToString("00") + ":" + S.ToString("00");
		}
		
		
	}




}
