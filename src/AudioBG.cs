using UnityEngine;

public class AudioBG : MonoBehaviour {
	public AudioClip[] AudiosClip;
	public AudioClip currentAudio;
	public float currentTime = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(GameSave.audioMusic){
			if(!audio.isPlaying){
				// A currentTime of 0 means no saved position, so a new random clip is picked;
				// otherwise the same clip resumes there.
				if(currentTime == 0){
				 currentAudio = AudiosClip[getIndex()];
				 audio.clip = currentAudio;
				}
				audio.time = currentTime;
				currentTime = 0;
				 audio.Play();
				audio.loop = true;
			}
		}else{
			
			// Only the first position is saved, so later frames cannot overwrite it.
			if(currentTime == 0 ){
				currentTime = audio.time;
			}
			audio.Stop();
		}
	}
	public int getIndex(){
		int index = Random.Range (0,AudiosClip.Length);
		return index;
	}
}
