/*
 * A map-editor grid cell that holds a tile kind plus optional bonus and player layers, each drawn
 * by its own sprite renderer with sprites loaded by enum name. Start sets the draw order from the
 * row and forces border cells to walls. Clicks go through ChangeType, which clears the bonus and
 * player layers and then calls ChangeGrass, ChangeBonus or ChangePlayer using the current choices
 * on mapEditer. ChangePlayer and ChangeType share mapEditer.players, indexed by typePlayer minus
 * one. saveMap writes the tile ordinal into mapEditer.maps.
 */
using UnityEngine;

public class ItemEditer : MonoBehaviour {
	public enum TypeItem {
		ItemWall,
		ItemGrass,
		ItemWood1,
		ItemWood2,
		ItemWood3
	}
	public enum Type {
		Wall,
		Grass,
		Wood,
		Bonus,
		Player}
	;

	public enum TypeBonus
	{
		None,
		BonusBombStrong,
		BonusBombCount,
		BonusBombKick,
		BonusBombArlam,
		BonusArmor,
		BonusSpeed
	}

	public enum TypePlayer
	{
		None,
		Player1,
		Player2,
		Player3,
		Player4,
		Player5,
		Player6
	}

	public MapEditer mapEditer;

	public int row;
	public int col;

	public SpriteRenderer _ren;
	public SpriteRenderer _ren_bonus;
	public SpriteRenderer _ren_player;

	public Type type;
	public TypeItem typeItem;
	public TypeBonus typeBonus;
	public TypePlayer typePlayer;
	public TextMesh name;


	// Use this for initialization
	void Start () {
		_ren = GetComponent<SpriteRenderer> ();
		// Larger rows get a smaller sorting order and draw behind; the bonus and player layers sit
		// one and two steps above their own tile.
		_ren.sortingOrder = -row;
		_ren_bonus = transform.FindChild ("bonus").GetComponent<SpriteRenderer> ();
		_ren_bonus.sortingOrder = - row + 1;
		_ren_player = transform.FindChild ("player").GetComponent<SpriteRenderer> ();
		_ren_player.sortingOrder = - row + 2;
		// Cells in the first or last row or column always become walls; OnMouseDown uses the same
		// test, so these cells cannot be edited.
		if (row == 0 || col == 0 || row == mapEditer.row - 1 || col == mapEditer.col - 1) {
			ChangeType (Type.Wall);
		} else {
			ChangeType (type);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		if (type == Type.Player) {
			// TypePlayer.None is 0, so Player1 reads name index 0; typePlayer must not be None
			// while type is Player.
			int index =(int) typePlayer - 1;
			name.text = mapEditer.playersNames[index];
		} else {
			name.text = string.Empty;
		}
	}
	public void ChangeLoad(TypeItem itemTT){
		typeItem = itemTT;
		switch (itemTT) {
		case TypeItem.ItemWall:
			_ren.sprite = getSprite (TypeItem.ItemWall.ToString()); 
			type = Type.Wall;
			break;
		case TypeItem.ItemGrass:
			ChangeGrass();
			type = Type.Grass;
			break;
		case TypeItem.ItemWood1:
			_ren.sprite = getSprite (itemTT.ToString()); 
			type = Type.Wood;
			break;
		case TypeItem.ItemWood2:
			_ren.sprite = getSprite (itemTT.ToString()); 
			type = Type.Wood;
			break;
		case TypeItem.ItemWood3:
			_ren.sprite = getSprite (itemTT.ToString()); 
			type = Type.Wood;
			break;
		}
	}
	// change Type for item
	public void ChangeType(Type aa){
		// xu ly de lay lai vi tri cu
		if (type == Type.Player) {
			// Frees this cell's slot in mapEditer.players before the type is overwritten, so the
			// player is no longer recorded here.
			int index =(int) typePlayer - 1;
			mapEditer.players[index] = null;
		}
		type = aa;
		_ren_bonus.sprite = null;
		_ren_player.sprite = null;
		typeBonus = TypeBonus.None;
		typePlayer = TypePlayer.None;
		switch (aa) {
		case Type.Wall:
			_ren.sprite = getSprite (TypeItem.ItemWall.ToString()); 
			typeItem = TypeItem.ItemWall;
			break;
		case Type.Grass:
			ChangeGrass();
			typeItem = TypeItem.ItemGrass;
			break;
		case Type.Wood:
			_ren.sprite = getSprite (mapEditer.woodType.ToString()); 
			typeItem = mapEditer.woodType;
			break;
		case Type.Bonus:
			ChangeBonus(mapEditer.typeBonus);
			break;
		case Type.Player:
			ChangePlayer(mapEditer.typePlayer);
			break;
		}
	}

	// Change Item Bonus
	public void ChangeBonus(TypeBonus aa){
		// Set to Unit first
		if (typeItem == TypeItem.ItemGrass || typeItem == TypeItem.ItemWall) {
			_ren.sprite = getSprite(TypeItem.ItemWood1.ToString()); 
			typeItem = TypeItem.ItemWood1;
		}
		typeBonus = aa;
		_ren_bonus.sprite = getSprite (aa.ToString()); 
	}

	// Change Player
	public void ChangePlayer(TypePlayer aa){
		if (typeItem != TypeItem.ItemGrass) {
			_ren.sprite = getSprite(TypeItem.ItemGrass.ToString()); 
			typeItem = TypeItem.ItemGrass;
		}
		typeBonus = TypeBonus.None;
		typePlayer = aa;
		int index =(int) typePlayer - 1;
		// Each player slot holds at most one cell: a cell already holding this player is turned
		// back to grass, which also frees its slot, and then this cell takes the slot.
		if (mapEditer.players [index] != null) {
			mapEditer.players[index].ChangeType(Type.Grass);
			mapEditer.players[index] = null;
		}
		mapEditer.players [index] = this;
		_ren_player.sprite = getSprite (aa.ToString()); 
	}


	// get sprite
	public Sprite getSprite(string aa){
		// The enum names are also the asset names under the "map editer" Resources folder.
		return Resources.Load<Sprite> ("map editer/"+aa);
	}
	// change Grass
	public void ChangeGrass(){
		// Checkerboard: ItemGrass1 is used where row and column parity match, so (2,4) and (3,5)
		// get ItemGrass1 and (2,3) gets ItemGrass.
		if (row % 2 == 0) {
			if (col % 2 == 0) {
				_ren.sprite = getSprite ("ItemGrass1"); 
			} else {
				_ren.sprite = getSprite ("ItemGrass"); 
			}
		} else {
			if (col % 2 != 0) {
				_ren.sprite = getSprite ("ItemGrass1"); 
			} else {
				_ren.sprite = getSprite ("ItemGrass"); 
			}
		}
	}

	// save map
	public void saveMap(){
		// Stores the enum ordinal, so ItemWood2 is saved as 3; bonus cells are also added to
		// mapEditer.bonus.
		mapEditer.maps [row] [col] = (int)typeItem;
		if(type == Type.Bonus){
			mapEditer.bonus.Add(this);
		}
	}
	// when mouse clied to item
	public void OnMouseDown(){
		if(row == 0 || col == 0 || row == mapEditer.row - 1 || col == mapEditer.col - 1 || mapEditer.capture ){
			return;
		}
		ChangeType (mapEditer.type);
	}
	// test collision 2 obj
	public bool collision2Obj(Rect obj1, Rect obj2){
		// Rects are centred on x,y. Width 2 at x=0 gives edges -1 and 1, and width 2 at x=2 gives
		// edges 1 and 3. The tests are strict, so edges that touch count as a hit.
		float l1 = obj1.x - obj1.width/2;
		float t1 = obj1.y - obj1.height/2;
		float r1 = l1 + obj1.width;
		float b1 = t1 + obj1.height;
		
		float l2 = obj2.x - obj2.width/2;
		float t2 = obj2.y - obj2.height/2;
		float r2 = l2 + obj2.width;
		float b2 = t2 + obj2.height;
		
		if(b1 < t2){
			return false;
		}
		if(t1 > b2){
			return false;
		}
		if(r1 < l2){
			return false;
		}
		if(l1 > r2){
			return false;
		}
		return true;
	}
}
