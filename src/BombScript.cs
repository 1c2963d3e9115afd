/*
 * A placed bomb registers itself in GameSetup.listBomb, snaps to its grid cell and, unless
 * bombArlam is set, explodes after TimeExplosion seconds into a cross of ExplosionScript pieces
 * whose arm lengths getRange measures against GameSetup.map. While alive it slides when kicked,
 * stopping on the first overlap with another bomb, a player other than its placer, or a wall.
 * explosion also sets off, through explosionLan, the listed bombs inside its cross, so blasts
 * chain from bomb to bomb.
 */
using UnityEngine;

public class BombScript : MonoBehaviour {
	public int row;
	public int col;
	public float x, y;
	public PlayerScript parent;//nguoi dat bomb
	public bool alive;
	public GameObject objExplosion;
	public bool bombArlam;
	private float speedKick = 400;
	public int dirX;
	public int dirY;
	
	public int length = 1;//do dai vu no
	public float TimeExplosion = 10;//thoi gian bomb no

	void Start () {
		// Only an alive bomb sets itself up, and it records itself as escapeBomb on its placer and
		// on each player standing on its cell.
		if(alive){
			parent.escapeBomb = this;
			//man kich
			foreach( PlayerScript ps in GameSetup.listPlayers){
				if(ps.row==row && ps.col == col){
					ps.escapeBomb = this;
				}
			}
			GameSetup.listBomb.Add(this);
			float[] pos = GameSetup.getXYByRowCol(row,col);
			x = pos[0];
			y = pos[1];
			Vector2 pp = transform.localPosition;
			pp.x = x;
			pp.y = y;
			transform.localPosition = pp;
			// A negative row as sorting order draws bombs on lower rows in front of bombs on
			// higher rows.
			GetComponent<Renderer>().sortingOrder = -row;
			if(!bombArlam){
				Invoke ("explosion",TimeExplosion);
			}
		}
	}

	void FixedUpdate () {
		// Row and col are recomputed from the transform each physics step, so a sliding bomb's
		// cell stays current for getRange and explosionLan.
		int[] rc = GameSetup.getRowColByObj(this.gameObject);
		GetComponent<Renderer>().sortingOrder = -rc[0];
		row = rc[0];
		col = rc[1];
		if(this.dirX != 0 || this.dirY != 0){
			if(alive){
				// A kicked bomb moves speedKick units per second on the set axis, 8 units at a
				// 0.02 s step; a blocked step is not taken and the direction is cleared, so the
				// bomb stops where it was.
				Vector2 new_pos = (Vector2)transform.localPosition + new Vector2(speedKick*dirX*Time.deltaTime, speedKick*dirY*Time.deltaTime);
				
				if(checkCollisonBomb(new_pos) || checkCollisonPlayer(new_pos) || checkCollisonWall(new_pos)){
						dirX = 0;
						dirY = 0;
				}
				else{
					transform.localPosition = new_pos;
				}
			}
		}
	}

	public bool checkCollisonBomb(Vector2 new_pos){
		Rect ob1 = new Rect(new_pos.x,new_pos.y,45,45);//checking obj new bomb
		foreach(BombScript bb in GameSetup.listBomb){
			if(bb != null){
				if(bb.alive && bb != this) {
					Rect ob2 = new Rect(bb.transform.localPosition.x,bb.transform.localPosition.y,45,45);
					bool result = collision2Obj(ob1 , ob2);
					if(result){
						return true;	
					}
				}
			}
		}
		return false;
	}
	
	public bool checkCollisonPlayer(Vector2 new_pos){
		
		Rect ob1 = new Rect(new_pos.x,new_pos.y,45,45);//checking obj new bomb
		
		foreach(PlayerScript pls in GameSetup.listPlayers){
				Rect ob2 = new Rect(pls.transform.localPosition.x,pls.transform.localPosition.y,45,45);
				
				bool result = collision2Obj(ob1 , ob2);
				// Overlap with the placer, matched by name, does not block the slide.
				if(result && pls.name != parent.name){
					return true;	
				}
		}
		return false;
	}
	
	public bool checkCollisonWall(Vector2 new_pos){
		
		// Against walls the bomb is tested as a 30-unit box against 70-unit wall boxes.
		Rect ob1 = new Rect(new_pos.x,new_pos.y,30,30);//checking obj new bomb
		
		foreach(GameObject wall  in GameSetup.listWall ){
			Rect ob2 = new Rect(wall.transform.localPosition.x,wall.transform.localPosition.y,70,70);
			
			bool result = collision2Obj(ob1 , ob2);
			if(result){
				return true;	
			}
		}
		return false;
	}

	public bool collision2Obj(Rect obj1,Rect obj2){
		float left1,left2;
		float right1,right2;
		float top1,top2;
		float bottom1,bottom2;
		
		// Rect x and y are taken as centres, and touching edges count as a hit: 45-unit boxes at x
		// 0 and 45 give right1 and left2 both 22.5, so no test returns false.
		left1 = obj1.x - (obj1.width/2);
		top1 = obj1.y - (obj1.height/2);
		right1 = left1 + obj1.width;
		bottom1 = top1 + obj1.height;
		
		left2 = obj2.x - (obj2.width/2);
		top2 = obj2.y - (obj2.height/2);
		right2 = left2 + obj2.width;
		bottom2 = top2 + obj2.height;
		
		if (bottom1 < top2)	return false;
		if (top1 > bottom2)	return false;
		
		if (right1 < left2) return false;
		if (left1 > right2) return false;
		
		return true;
	}

	/// <summary>
	/// Sets the kicked axis and clears the other, so the bomb slides straight; a bomb that has
	/// never been kicked stays on its cell.
	/// </summary>
	public void kickBomb(string direc){
		if(direc == "up"){
			dirX = 0;
			dirY = 1;
		}else if(direc == "down"){
			dirX = 0;
			dirY = -1;
		}else if(direc == "left"){
			dirX = -1;
			dirY = 0;
		}else if(direc == "right"){
			dirX = 1;
			dirY = 0;
		}
	}
	
	public int getRange(string direc){
		int c_Col = 0;
		int c_Row = 0;
		int result = 0;
		// Each step looks one cell further out: a map value of 1 continues unless a listed bomb
		// sits there, which ends the arm on that cell; above 1 ends it on that cell; 0 ends it one
		// cell short. With length 3 and values 1 then 2 to the right, the result is 2.
		for(int i=0;i<length;i++){
			c_Col += 1;
			if(direc == "right"){
				result = c_Col;//col
			}else if(direc == "left"){
				result = -c_Col;//col
			}else if(direc == "up"){
				c_Row = c_Col;
			}else if(direc == "down"){
				c_Row = -c_Col;
			}
			bool checkWall = false;
			int mapView = GameSetup.map[row+c_Row][col+result];
			if (mapView == 1)
			{
				foreach(BombScript bb in GameSetup.listBomb){
					if(bb != null){
						int[] rc = GameSetup.getRowColByObj(bb.gameObject);
						if(row + c_Row == rc[0] && col + result == rc[1]){
							checkWall = true;
							break;
						}
					}
				}
			}
			else if (mapView > 1)
			{
				checkWall = true;
			}
			else if (mapView == 0)
			{
				c_Col -= 1;
				checkWall = true;
			}
			if(checkWall) break;
		}
		return c_Col;
	}

	public void processExplosion(string direc){
		drawExplosion(direc,getRange(direc));
	}

	public void drawExplosion(string direc,int count){
		int c_row=0;
		int c_col=0;
		
		// For a count of 3 to the right, cells col+1 and col+2 get midle_horizontal and col+3 gets
		// end_right; a count of 0 draws nothing.
		for(int i=1;i<=count;i++){

			if(direc == "right"){
				c_col = i;
			}else if(direc == "left"){
				c_col = -i;
			}else if(direc == "up"){
				c_row = i;
			}else if(direc == "down"){
				c_row = -i;
			}
			int rrow = row + c_row;
			int rcol = col + c_col;
			string strposintion = string.Empty;
			if(i != count){
				strposintion = "midle";
			}else{
				strposintion = "end";
			}

			if (strposintion == "midle"){
				if(direc == "left" || direc == "right"){
					strposintion += "_horizontal";
				}else{
					strposintion += "_vertical";
				}
			}
			else{
				strposintion += "_" + direc;
			}
			createExplosion(rrow,rcol,strposintion);
		}
	}

	public void createExplosion(int row,int col,string direct){
    
		// The piece spawns at the bomb's position and parent, then ExplosionScript moves it to row
		// and col; only the center piece links back, so its destroy removes this bomb from
		// listBomb.
		GameObject e = (GameObject)Instantiate( objExplosion,transform.position,Quaternion.identity);
		
		e.transform.parent = this.transform.parent;

		ExplosionScript es = e.GetComponent<ExplosionScript>();
		es.row = row;
		es.col = col;
		es.alive = true;
		es.direct = direct;
		if(direct == "center"){
			es.parent = this;
		}
	}

	public void explosion(){
		if(alive){

			// alive is cleared first so a chain reaching this bomb again does nothing, and
			// countBomb drops once.
			alive = false;
			parent.countBomb-- ;

			createExplosion(row,col,"center");
			processExplosion("left");
			processExplosion("right");
			processExplosion("up");
			processExplosion("down");
			explosionLan();
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Any bomb on a cell that this bomb's blast cross covers is set off, so the reach is measured
	/// from this bomb.
	/// </summary>
	public void explosionLan(){// bomb no lan
		foreach(BombScript bbo in GameSetup.listBomb){
			int x1 = row - getRange("down");
			int x2 = row + getRange("up");
			int x3 = col - getRange("left");
			int x4 = col + getRange("right");
			if(row == bbo.row && x3<=bbo.col && bbo.col<=x4){
				bbo.explosion();
			}else if(col == bbo.col && x1<=bbo.row && bbo.row<=x2){
				bbo.explosion();
			}
		}
	}
}
