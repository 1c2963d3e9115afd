using UnityEngine;

public class TargetButton : MonoBehaviour {
	public Sprite[] arrSprite;
	public int index;
	public Vector2 ranIndex = Vector2.zero;
	SpriteRenderer ren;

	// Use this for initialization
	void Start () {
		ren = GetComponent<SpriteRenderer> ();


		if(index> arrSprite.Length-1){
			index=0;
		}
	}
	
	// Update is called once per frame
	void Update () {

		ren.sprite = arrSprite [index];
		if(this.name.Equals("MapMini")){

			// Scales the preview as if it were 269 pixels wide; a 538-wide sprite gets scale 50, a
			// 269-wide one scale 100.
			if(ren.sprite.textureRect.width != 269){
				float tx = (269/ren.sprite.textureRect.width)*100;
				this.transform.localScale = new Vector3(tx,tx,1);
			}else{
				this.transform.localScale = new Vector3(100,100,1);
			}
			GameMap.Level level = GameMap.Levels[index];
			TargetButton target = GameObject.Find("enemies_quantity").GetComponent<TargetButton>();
			if(target.index > level.players.Length-2){
				target.index = 0;
			}
			// Limits the opponent selector to this level; ranIndex.y holds its last player index.
			target.ranIndex = new Vector2(0,level.players.Length-1);
		}

	}
	public void next(){
		if(this.name.Equals("enemies_quantity")){
			// Keeps the opponent index at most ranIndex.y minus one.
			if(index+1< arrSprite.Length && index+1 < ranIndex.y){
				index ++;
			}
			
			
			
		}else
		if(index+1< arrSprite.Length){
			index ++;
		}


	}
	public void back(){
			if(this.name.Equals("enemies_quantity")){
			if(index-1>=0 && index-1 < ranIndex.y){
				index --;
			}


		}else if(index-1>=0){
			index --;
		}
		
	}
}
