/*
 * Fills the MapMini preview's sprite array with one capture image per map level, loading the level
 * list first if it is empty.
 */
using UnityEngine;

public class SetUpScript : MonoBehaviour {
	public int indexEnemies;
	public int indexModePlay;
	public int indexMap ;

	// Use this for initialization
	void Start () {
		if(GameMap.Levels.Count==0){
			GameMap.loadAllMap ();
		}

		TargetButton target = GameObject.Find("MapMini").GetComponent<TargetButton>();
		
		target.arrSprite = new Sprite[GameMap.Levels.Count];
		int i = 0;
		foreach(GameMap.Level l in GameMap.Levels){
			// Sprite i is taken in list order, so it previews GameMap.Levels[i].
			target.arrSprite [i] =  Resources.Load<Sprite> ("Maps/"+l.nameMap+" capture");
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {

	
	}


}
