using UnityEngine;

/// <summary>
/// One fire piece of a blast. It sits on its grid cell and plays the animator state named by
/// direct.
/// </summary>
public class ExplosionScript : MonoBehaviour {
	public int row;
	public int col;
	public float x,y;
	public bool alive;
	public string direct = string.Empty;
	public BombScript parent;//bom cha
    
	private Animator animator;
	public GameObject audioSource;

	void Start () {
		if(alive){
			GameSetup.listBombExplosion.Add(this);//luu tru vu no
			float[] pos = GameSetup.getXYByRowCol(row,col);
			x = pos[0];
			y = pos[1];
			Vector2 pp = transform.localPosition;
			pp.x = x;
			pp.y = y;
			transform.localPosition = pp;
			
			animator = GetComponent<Animator>();

			if(direct == "center"){//vu no o tam
				animator.Play(direct);
				if(GameSave.audioSound)
					SoundController._this.AudioBomb();
			}else{
				bool isPlayAnimator = true;
				// neu trong listBoom co thang Boom o trung vu no o canh thi coi nhu no luon ma ho
				foreach(BombScript b in  GameSetup.listBomb){
					if(b != null && b != this){
						int[] rc = GameSetup.getRowColByObj(b.gameObject);
						if(row == rc[0] && col == rc[1]){
							isPlayAnimator = false;
							destroy();
							break;
						}
					}
				}
				if(isPlayAnimator){
					animator.Play(direct);
				}
			}
		}
	}

	/// <summary>
	/// Only the centre piece takes the bomb out of listBomb.
	/// </summary>
	public void destroy(){
		if(direct == "center"){
			GameSetup.listBomb.Remove(parent);// Remove bombScript in listBomb
		}

		GameSetup.listBombExplosion.Remove(this);// Remove ExplosionScript in listBombExplosion
		Destroy(this.gameObject);
	}

	void Update(){
		int[] rc = GameSetup.getRowColByObj(this.gameObject);
		GetComponent<SpriteRenderer>().sortingOrder = -rc[0];
		// The piece removes itself when its sprite reaches frame 11 of its animation. Sprite names
		// must follow "boom_<direct>_11".
		if(GetComponent<SpriteRenderer>().sprite.name == "boom_" + direct + "_11"){
			destroy();
		}
	}
}
