using UnityEngine;

public class WoodScript : MonoBehaviour {
    public Animator animator;

    /// <summary>
    /// Grid cell of this block, filled in Start from its local position through
    /// GameSetup.getRowColByXy.
    /// </summary>
    public int row, col;
    public float x, y;
    public int idWood;

    public GameObject objWoodExplosion;
    public GameObject objBonus;
    /// <summary>
    /// The default of -1 spawns no bonus; only values of 2 and above drop one when the block is
    /// hit.
    /// </summary>
    public int idBonus = -1;

    public Sprite[] sprites;

    // Use this for initialization
    void Start () {
        x = this.transform.localPosition.x;
        y = this.transform.localPosition.y;

        int[] rowCol = GameSetup.getRowColByXy (x, y);
        row = rowCol [0];
        col = rowCol [1];

        int idRandom = Random.Range (0, sprites.Length);
        // idWood must lie between 2 and sprites.Length + 1; for example, an idWood of 2 selects
        // sprites[0].
        GetComponent<SpriteRenderer> ().sprite = sprites [idWood - 2];
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    void OnTriggerEnter2D (Collider2D other){
        if (other.gameObject.tag == "Explosion") {
            if (idBonus >= 2) {
                GameObject objBonusSpawn = (GameObject) Instantiate (objBonus, this.transform.position, Quaternion.identity);
                objBonusSpawn.transform.parent = this.transform.parent;
                BonusScrpit bonusScrpit = objBonusSpawn.GetComponent<BonusScrpit>();
                bonusScrpit.idBonus = idBonus;
            }
            // Sets this block's grid cell in the shared map to 1 and drops the block from
            // listWall.
            GameSetup.map [row] [col] = 1;
            GameSetup.listWall.Remove(this.gameObject);
            // Unity destroys the object at the end of the frame, so its transform can still place
            // the explosion below.
            Destroy (this.gameObject);
            GameObject woodexplosion = (GameObject)Instantiate (objWoodExplosion, this.transform.position, Quaternion.identity);
            woodexplosion.transform.parent = this.transform.parent;
            WoodExplosionScript woodExplosionScript = woodexplosion.GetComponent<WoodExplosionScript> ();
            woodExplosionScript.alive = true;
        }
    }
}
