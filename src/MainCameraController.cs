/*
 * Keeps four collider walls on the camera's view edges and follows a player. Start creates the
 * four empty children with BoxCollider2D. Each FixedUpdate moves them to the view edges and sizes
 * them from the screen's pixel size doubled. If a player is set, the camera is then centred on it,
 * with only the left limit enforced.
 */
using UnityEngine;

public class MainCameraController : MonoBehaviour
{
    GameObject topWall,bottomWall,leftWall,rightWall;
    public GameObject player;
	public Vector2 maxXAndY;
	public Vector2 minXAndY;
    void Start()
    {
        //Instantiate the wall GameObjects and name them
        topWall = new GameObject();
        topWall.AddComponent<BoxCollider2D>();
		topWall.name = "top";
        topWall.transform.parent = this.transform;
		bottomWall = new GameObject();
		bottomWall.AddComponent<BoxCollider2D>();
		bottomWall.name = "bottom";      
        bottomWall.transform.parent = this.transform;

		leftWall = new GameObject();
		leftWall.AddComponent<BoxCollider2D>();
		leftWall.name = "left";       
        leftWall.transform.parent = this.transform;

        rightWall = new GameObject();
		rightWall.AddComponent<BoxCollider2D>();
		rightWall.name = "right";
        rightWall.transform.parent = this.transform;
    }
		

    void FixedUpdate()
    {

        // Viewport point (0,1) is the top-left corner and gives both left and top, while (1,0) is
        // the bottom-right corner and gives bottom.
        float left = Camera.main.ViewportToWorldPoint(new Vector2(0.0f, 1.0f)).x;
		float right = Camera.main.ViewportToWorldPoint(new Vector2(1.0f, 1.0f)).x;

		float top =       	Camera.main.ViewportToWorldPoint(new Vector2(0.0f, 1.0f)).y;
		float bottom =  	Camera.main.ViewportToWorldPoint(new Vector2(1.0f, 0.0f)).y;
        //set the top wall
        topWall.GetComponent<BoxCollider2D>().size = new Vector2(Screen.width*2, 1.0f);
        // The walls are placed from this object's position before it is moved later in the same
        // step.
        topWall.gameObject.transform.position = new Vector2(this.transform.position.x, top);
        //set the bottom wall
        bottomWall.GetComponent<BoxCollider2D>().size = new Vector2(Screen.width*2, 1.0f);
		bottomWall.gameObject.transform.position = new Vector2(this.transform.position.x, bottom);
        //set the left wall
        leftWall.GetComponent<BoxCollider2D>().size = new Vector2(1.0f, Screen.height*2);
		leftWall.gameObject.transform.position = new Vector2(left, this.transform.position.y);
        //set the right wall
        rightWall.GetComponent<BoxCollider2D>().size = new Vector2(1.0f, Screen.height*2);
		rightWall.gameObject.transform.position = new Vector2(right, this.transform.position.y);

		// Clamps only x against minXAndY.x. For example, with a width of 800 and a minimum of
		// -600, a player at -400 puts the left edge at -800, so x becomes -200.
		if (player != null) {
			transform.position = new Vector3 (player.transform.position.x, player.transform.position.y, transform.position.z);
			float newPosX = transform.position.x;
			float newPosY = transform.position.y;
			float width = right - left;
			if (newPosX - width/2 < minXAndY.x) {
				newPosX = minXAndY.x+width/2;
			} 
			transform.position = new Vector3 (newPosX, newPosY, transform.position.z);
		}
    }
}
