/*
 * Steps the linked TargetButton forward or back, chosen by this object's name, and clicks on press
 * when sound is enabled.
 */
using UnityEngine;

public class ButtonNextBack : CustomButton {
	public TargetButton target;
	
	public override void complete ()
	{
		base.complete ();
		if(this.name == "btNext"){
			target.next ();
		}
		else if(this.name == "btPrivew"){
			target.back ();
		}
		
		
		
	}

	public override void OnMouseDown ()
	{
		base.OnMouseDown ();
		if(GameSave.audioSound){
			SoundController._this.clickButton ();
		}
	}




}
