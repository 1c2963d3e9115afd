/*
 * Builds a grid level from the map loaded for GameSave.indexMap and spawns the players on it.
 * Start resets the shared static lists, copies the level data, then calls loadMap, which sets
 * gameW and gameH and lays out border pieces and wall, wood and grass tiles under layerWall. It
 * then calls loadPlayer, which spawns players under layerWall. Only after loadMap has set gameW
 * does Start shrink the camera until its view fits, and it scales the UI to the resulting width.
 * Other scripts read the static grid, lists and cell-conversion helpers, while FixedUpdate keeps
 * the camera limits and play time current.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSetup : MonoBehaviour {

	public GameObject objGrass;
	public GameObject objWall;
	public GameObject objWood;
	public GameObject objPlayer;
	public GameObject objBoderVertical;
	public GameObject objBoderHorizontal;
	public GameObject objBoderButtom;
	public GameObject layerWall;
	public List<int[]> listBonus = new List<int[]> ();
	/// <summary>
	/// Jagged grid indexed [row][col], where row grows along y. Value 0 places a wall, 1 places
	/// grass, and 2 or more places wood whose value becomes idWood.
	/// </summary>
	public static int[][] map;
	public static List<BombScript> listBomb;
	public static List<PlayerScript> listPlayers;
	public static List<ExplosionScript> listBombExplosion;
	/// <summary>
	/// Holds only the wall and wood objects, not grass; getItemWall scans it by grid cell.
	/// </summary>
	public static List<GameObject> listWall;
	public static float width;
	public static float height;
	public static GameObject clickWindow;
	/// <summary>
	/// Cell size in local units. Every conversion between grid cells and positions uses these two
	/// values.
	/// </summary>
	public static float itemW = 70;
	public static float itemH = 70;
	public static float timePlay = 0;
	public GameObject[] animatorPlayer;

	/// <summary>
	/// Replaced from the level in Start. Entry 0 marks the human-controlled player in loadPlayer,
	/// and each index also selects the matching animatorPlayer prefab.
	/// </summary>
	public static string[] namePlayer = { "player", "player1", "player2", "player3", "player4", "player5", "player6"};
	float gameW;
	float gameH;

	CameraFollow mainCamera;
	GameMap.Player[] playerPos;
	public static GameSetup _this;
	public int levelCurrent;
	public GameMap.Level[] Levels;
	public GameMap.Level level;
	void Awake() {
		
	}

	// Use this for initialization
	void Start () {
		_this = this;
		GameObject bonus = transform.Find ("Button").Find ("bonus").gameObject;
		iTween.FadeTo (bonus, 0.6f, 0);
		listBomb = new List<BombScript> ();   
		listBombExplosion = new List<ExplosionScript> ();   
		listWall = new List<GameObject> ();
		level = GameMap.loadMapResource (GameSave.indexMap);
		// Array.Clone copies only the outer array, so the row arrays are still shared with
		// level.map.
		map = (int[][])level.map.Clone();
		namePlayer = level.namePlayers;		
		listBonus = level.bonus;
		playerPos = level.players;

		loadMap();
		loadPlayer();
		mainCamera = GetComponent<CameraFollow>();
		Vector2 sizeCam = mainCamera.getSizeCam();
		// Steps the orthographic size down by 10 until the width reported by getSizeCam is no
		// wider than the board.
		if (sizeCam.x > gameW) {			
			do {
				Camera.main.orthographicSize = Camera.main.orthographicSize - 10f;
				sizeCam = mainCamera.getSizeCam();
			} while (sizeCam.x > gameW);
		}
		float w = mainCamera.getSizeCam().x;
		// Scales the UI against a 1400-unit-wide reference, so a 700-unit view gives 0.5, halving
		// the button scale and each margin.
		float ratio = w / 1400f;
		transform.Find ("Button").transform.localScale = new Vector3 (ratio, ratio, 1);
		transform.Find ("Button").GetComponent<BonusTop> ().marginTop *= ratio;
		transform.Find ("Button").Find ("ButtonNextPlayer").GetComponent<BonusTop> ().marginLeft *= ratio;
		transform.Find ("Button").Find ("ButtonOption").GetComponent<BonusTop> ().marginRight *= ratio;
		clickWindow = GameObject.Find ("Click Window").gameObject;
		timePlay = 0;
	}
	
	void loadMap(){
		// Board size in local units, e.g. 15 columns give gameW = 1050.
		gameW = map[0].Length*itemW;
		gameH = map.Length*itemH;
		// Vertical border pieces sit 130 apart on both sides, and the inclusive loop adds one
		// extra piece. For example, gameH 910 gives 7, so 8 pieces are placed per side.
		int actW = Mathf.RoundToInt(gameH/130);
		for(int i=0;i <= actW ;i++){
			float yValue = (i*130+25);
			GameObject hochangdoc = Instantiate (objBoderVertical,new Vector2 (-(itemW/2)+(-25), yValue), Quaternion.identity) as GameObject;
			hochangdoc.transform.parent = layerWall.transform;
			GameObject hochangdoc2 = Instantiate (objBoderVertical,new Vector2 ((map[0].Length-1)*itemW+(itemW/2)+(25), yValue), new Quaternion(0,0,128,0)) as GameObject;
			hochangdoc2.transform.parent = layerWall.transform;
		}
		// Horizontal border pieces sit 105 apart, starting at x = -28, just above the top row.
		int actH = Mathf.RoundToInt (gameW / 105);
		for (int j = 0; j <= actH; ++j) {
			float tempX = j*(105)-28;
			GameObject hochangngang = Instantiate (objBoderHorizontal, new Vector2 (tempX, ((map.Length - 1) * itemH) + (68 - 25) + 28), Quaternion.identity) as GameObject;
			hochangngang.transform.parent = layerWall.transform;
		}

		// Bottom border pieces sit 1581 apart, with their count rounded from gameW / 1597.
		int actButtom = Mathf.RoundToInt (gameW / 1597);
		for (int k = 0; k <= actButtom; ++k) {
			float tempX = k*(1581);
			GameObject buttom = Instantiate (objBoderButtom , new Vector2 (tempX + 790-100, 0 + (-94)), new Quaternion(0,0,0,0)) as GameObject;
			buttom.transform.parent = layerWall.transform;
		}
		
		// Centres the board on the origin by putting cell (0,0) at -gameW/2 + itemW/2, e.g. -525 +
		// 35 = -490 for 15 columns. The same offset on this object becomes the spawn position in
		// loadPlayer.
		layerWall.transform.position = new Vector2(-gameW/2 + itemW/2, -gameH/2+itemH/2);
		transform.position = new Vector3 (-gameW/2 + itemW/2, -gameH/2+itemH/2, transform.position.z);
		for(int row=0;row <map.Length;row++){
			for(int col =0;col<map[row].Length ;col++) {
				Vector2 pos = new Vector2(col*itemW,row*itemH);
				int val = map[row][col];
				if(val == 0){
					GameObject wall = (GameObject)Instantiate(objWall,pos,Quaternion.identity);
					wall.transform.parent = layerWall.transform;
					// A higher row gets a lower sortingOrder, so rows nearer y = 0 draw over the
					// rows above them.
					wall.renderer.sortingOrder = -row;
					// Instantiate placed the object at pos in world space, so its local position
					// is reset after parenting to land on the cell.
					wall.transform.localPosition = pos;
					listWall.Add(wall);
				}else if(val >=2){
					GameObject wood = (GameObject)Instantiate(objWood,pos,Quaternion.identity);
					wood.transform.parent = layerWall.transform;
					wood.renderer.sortingOrder = -row;
					wood.transform.localPosition = pos;
					listWall.Add(wood);
					var woodScrip = wood.GetComponent<WoodScript>();
					// Bonus entries are [row, col, type], and only the first match is used.
					// idBonus is type + 2, so type 1 gives 3, which equals bonusBombStrong.
					int[] bonus = listBonus.Find(delegate(int[] obj) {
							return obj[0] == row && obj[1] == col;
					});
					if (bonus != null) {
						woodScrip.idBonus = bonus[2]+2;
					}
					woodScrip.idWood = val;
					// Every wood cell also gets a grass tile underneath, drawn 7 units lower, the
					// same as a plain grass cell.
					GameObject grass = (GameObject)Instantiate(objGrass,pos,Quaternion.identity);
					grass.transform.parent = layerWall.transform;
					grass.renderer.sortingLayerName = "Grass";
					grass.name = "Grass";
					grass.renderer.sortingOrder = -row ;
					grass.transform.localPosition = (pos)-new Vector2(0,7);
				}else if(val ==1){
					GameObject grass = (GameObject)Instantiate(objGrass,pos,Quaternion.identity);
					grass.transform.parent = layerWall.transform;
					grass.renderer.sortingLayerName = "Grass";
					grass.name = "Grass";
					grass.renderer.sortingOrder = -row ;
					grass.transform.localPosition = pos-new Vector2(0,7);
				}
			}
		}
	}

	void loadPlayer(){		
		listPlayers = new List<PlayerScript> ();
		int cnt = 0;
		foreach(GameMap.Player player in playerPos){
			// Spawns the first enemyQuatity + 1 entries; for example, 2 spawns entries 0, 1 and 2.
			if (cnt <= GameSave.enemyQuatity) {
				GameObject tempPlayer = (GameObject)Instantiate (objPlayer, transform.position, Quaternion.identity);
				GameObject templateAnimation = tempPlayer.transform.Find ("Player1Animation").gameObject;
				// Destroy takes effect at the end of the frame, so the template's localPosition
				// can still be copied further down.
				Destroy (templateAnimation);
				tempPlayer.transform.parent = layerWall.transform;
				// A name that is missing from namePlayer gives -1, and indexing animatorPlayer
				// with -1 throws.
				var indexPlayer = System.Array.IndexOf (namePlayer, player.name);
				GameObject objPlayerAnimation = (GameObject)Instantiate (animatorPlayer [indexPlayer], transform.position, Quaternion.identity);
				objPlayerAnimation.transform.parent = tempPlayer.transform;
				objPlayerAnimation.transform.localPosition = templateAnimation.transform.localPosition;
				PlayerScript instancePlayer = tempPlayer.GetComponentInChildren<PlayerScript> ();
				PlayerScript aPlayerScript = tempPlayer.GetComponentInChildren<PlayerScript> ();
				// Every other player gets a trigger collider, and its PlayerScript is swapped for
				// Boot. Boot is stored in a PlayerScript variable, so it derives from
				// PlayerScript. The bomb and explosion prefabs are copied from the removed script,
				// which stays readable until the frame ends.
				if (player.name != namePlayer [0]) {
					tempPlayer.collider2D.isTrigger = true;
					Destroy (instancePlayer);
					tempPlayer.AddComponent<Boot> ();
					instancePlayer = tempPlayer.GetComponentInChildren<Boot> ();
					instancePlayer.objBomb = aPlayerScript.objBomb;
					instancePlayer.objExplosion = aPlayerScript.objExplosion;
				}

				instancePlayer.row = player.currentRow; 
				instancePlayer.col = player.currentCol; 
				instancePlayer.name = player.name;	
				instancePlayer.alive = true;
				listPlayers.Add (instancePlayer);
			}
			cnt++;
		}
	}

	/// <summary>
	/// Converts a cell to layerWall-local [x, y], e.g. row 2, col 3 gives [210, 140].
	/// </summary>
	public static float[] getXYByRowCol(int row, int col){
		float xValue = col * itemW;
		float yValue = row * itemH;
		return new float[]{xValue,yValue};
	}

	/// <summary>
	/// Inverse of getXYByRowCol, rounding to the nearest cell. For example, (100, 30) gives col
	/// round(1.43) = 1 and row round(0.43) = 0.
	/// </summary>
	public static int[] getRowColByXy(float x, float y){
		int rowValue = Mathf.RoundToInt(y/itemH);
		int colValue = Mathf.RoundToInt(x/itemW);
		return new int[]{rowValue,colValue};
	}
	/// <summary>
	/// Reads localPosition, so the result matches grid cells only for objects parented under
	/// layerWall.
	/// </summary>
	public static int[] getRowColByObj(GameObject obj){ 
		float xValue = obj.transform.localPosition.x; 
		float yValue = obj.transform.localPosition.y;
		return getRowColByXy(xValue, yValue);
	}
	/// <summary>
	/// Linear scan that returns the first wall or wood at the cell, or null if there is none.
	/// </summary>
	public static GameObject getItemWall(int row, int col){
		foreach(GameObject item in listWall){
			int[] rowcol = getRowColByObj(item);
			if(row == rowcol[0] && col == rowcol[1]){
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// The camera limits span the board plus 50 units on each side in x, 130 units below and 50
	/// above. When the camera view is wider than the board, following is turned off and this object
	/// is moved back to the origin.
	/// </summary>
	void FixedUpdate () {
		timePlay += Time.deltaTime;
		float minX = layerWall.transform.position.x-itemW/2-50;
		float maxX = minX+gameW+100;
		float minY = layerWall.transform.position.y-itemH/2;
		float maxY = minY+gameH;
		
		mainCamera.minXAndY = new Vector2(minX,minY-130);
		mainCamera.maxXAndY = new Vector2(maxX,maxY+50);
		if(mainCamera.cameraViewWidth > gameW){
			mainCamera.enable_ = false;
			transform.position = new Vector3(0,0,transform.position.z);
		}else{
			mainCamera.enable_ = true;
		}

	}
	/// <summary>
	/// Fixed bonus ids from 3 to 8, matched against WoodScript.idBonus.
	/// </summary>
	public class ObjBonusDefine
	{
		public static int bonusBombStrong(){	return 3;		}
		public static int bonusBombCount(){		return 4;		}
		public static int bonusBombKick(){		return 5;		}
		public static int bonusBombAlarm(){		return 6;		}
		public static int bonusArmor(){			return 7;		}
		public static int bonusSpeed(){			return 8;		}
	}
}
