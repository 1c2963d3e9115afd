/*
 * Sets up a grid tile sprite. It picks a random sprite, then records the tile's row and column
 * from its position; objects named Grass instead get a checkerboard pattern from the first two
 * sprites.
 */
using UnityEngine;

public class WallScript : MonoBehaviour
{
    public Sprite[] sprites;
    public int row;

    public int col;

    public SpriteRenderer _ren;

    
    // Use this for initialization
    void Start()
    {
        _ren = this.GetComponent<SpriteRenderer>();
        // With only one sprite, that sprite is used. Grass needs at least two for ChangeGrass.
        if (sprites.Length > 1)
        {
            int rand = Random.Range(0, sprites.Length);
            _ren.sprite = sprites[rand];
        }
        else
        {
            _ren.sprite = sprites[0];
        }
        int[] xx = GameSetup.getRowColByObj(this.gameObject);
        row = xx[0];
        col = xx[1];

        if (this.name == "Grass")
        {
            ChangeGrass();
        }
    }

    public void ChangeGrass()
    {
        // Tiles where row and col are both even or both odd get sprites[0], and mixed ones get
        // sprites[1]. For example, (0,0) gets [0] and (0,1) gets [1].
        if (row % 2 == 0)
        {
            if (col % 2 == 0)
            {
                _ren.sprite = sprites[0];
            }
            else
            {
                _ren.sprite = sprites[1];
            }
        }
        else
        {
            if (col % 2 == 0)
            {
                _ren.sprite = sprites[1];
            }
            else
            {
                _ren.sprite = sprites[0];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
