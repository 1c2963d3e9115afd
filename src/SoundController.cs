using UnityEngine;

public class SoundController : MonoBehaviour{
	public AudioClip Button;
	public AudioClip Bomb;

	public static SoundController _this;
	// Use this for initialization
	void Start () {
		// Set in Start, so callers that run earlier see null.
		_this = this;
	}

	public void clickButton(){
	
		audio.PlayOneShot (Button);
	}
	public void AudioBomb(){

		audio.PlayOneShot (Bomb);

	}
	// Update is called once per frame
	void Update () {

	}



}
