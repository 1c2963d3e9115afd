/*
 * Shows a bonus pickup: on start it chooses the sprite from spriteBonus, indexes 0 to 5, by
 * matching idBonus against the GameSetup.ObjBonusDefine ids, and each frame sets its sorting order
 * to minus its current row.
 */
using UnityEngine;

public class BonusScrpit : MonoBehaviour {

	public int idBonus;
	public Sprite[] spriteBonus;
	public SpriteRenderer s_render;
	// Use this for initialization
	void Start () {
		s_render = GetComponentInChildren<SpriteRenderer>();
		// An idBonus matching none of the ids leaves the renderer's existing sprite.
		if(idBonus == GameSetup.ObjBonusDefine.bonusSpeed()){
			s_render.sprite = spriteBonus[0];
		}else if(idBonus == GameSetup.ObjBonusDefine.bonusBombStrong()){
			s_render.sprite = spriteBonus[1];
		}else if(idBonus == GameSetup.ObjBonusDefine.bonusBombCount()){
			s_render.sprite = spriteBonus[2];
		}else if(idBonus == GameSetup.ObjBonusDefine.bonusArmor()){
			s_render.sprite = spriteBonus[3];
		}else if(idBonus == GameSetup.ObjBonusDefine.bonusBombAlarm()){
			s_render.sprite = spriteBonus[4];
		}else if(idBonus == GameSetup.ObjBonusDefine.bonusBombKick()){
			s_render.sprite = spriteBonus[5];
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		int[] rc = GameSetup.getRowColByObj(this.gameObject);
		GetComponentInChildren<SpriteRenderer>().sortingOrder =- rc[0];
	}
}
