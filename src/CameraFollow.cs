/*
 * Moves the camera toward a followed player, keeps four thin child BoxCollider2D objects on the
 * view's edges, and pushes the camera back inside the rectangle given by minXAndY and maxXAndY.
 * Each physics step tracks the player, shows the muiten child only on the followed player, adopts
 * the player named GameSetup.namePlayer[0] when none is followed, then places the edge colliders
 * and clamps. The colliders are made in Start, which Unity runs before the first FixedUpdate.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public bool enable_ = true;
	public float xMargin = 1.0f; 
	public float yMargin = 1.0f; 
	public float xSmooth = 8.0f; 
	public float ySmooth = 8.0f; 
	public float speedMove = 1.0f;//toc do di chuyen camera

	public Vector2 minXAndY;
	public Vector2 maxXAndY;

	public float cameraViewWidth;
	public float cameraViewHeigh;


	public Transform player; 			

	GameObject topWall;
	GameObject bottomWall;
	GameObject leftWall;
	GameObject rightWall;


	void Awake () {
		
	}

	// Use this for initialization
	void Start ()
	{
		//tao collider 4 edge camera
		topWall = new GameObject();
		topWall.AddComponent<BoxCollider2D>();
		topWall.name = "top";
		topWall.transform.parent = transform;
		
		bottomWall = new GameObject();
		bottomWall.AddComponent<BoxCollider2D>();
		bottomWall.name = "bottom";
		bottomWall.transform.parent = transform;
		
		leftWall = new GameObject();
		leftWall.AddComponent<BoxCollider2D>();
		leftWall.name = "left";
		leftWall.transform.parent = transform;
		
		rightWall = new GameObject();
		rightWall.AddComponent<BoxCollider2D>();
		rightWall.name = "right";
		rightWall.transform.parent = transform;
	}
	
	
	bool CheckXMargin() {

		// The camera moves on an axis only once the player is more than the margin away on it.
		return Mathf.Abs(transform.position.x - player.position.x) > xMargin;
	}
	
	
	bool CheckYMargin() {
		return Mathf.Abs(transform.position.y - player.position.y) > yMargin;
	}

	public Vector2 getSizeCam(){
		float minx = Camera.main.ViewportToWorldPoint(new Vector2(0,1)).x;

		float maxx = Camera.main.ViewportToWorldPoint(new Vector2(1,1)).x;
		
		float miny = Camera.main.ViewportToWorldPoint(new Vector2(0,1)).y;
		float maxy = Camera.main.ViewportToWorldPoint(new Vector2(1,0)).y;
		
		float posx = transform.position.x;
		float posy = transform.position.y;

		// Width and height are twice the distance from the camera's centre to the right and top
		// edges.
		cameraViewWidth = Mathf.Abs(maxx - posx)*2;
		cameraViewHeigh = Mathf.Abs(miny - posy)*2;

		return new Vector2(cameraViewWidth,cameraViewHeigh);
	}

	// Update is called once per frame
	void FixedUpdate () {

		if(player != null && enable_){
			TrackPlayer();
		}

		//thay doi muiten theo player
		if(GameSetup.listPlayers != null){
			foreach(PlayerScript p in GameSetup.listPlayers){
				if(player != null){
					if(p != null && p.transform == player){
						p.transform.FindChild("muiten").gameObject.SetActive(true);
					}else if(p != null){
						p.transform.FindChild("muiten").gameObject.SetActive(false);
					}
				}
				else if(p!= null){
					if(p.name == GameSetup.namePlayer[0]){
						// Tracking already ran before this loop, so a newly adopted player is
						// followed from the next step.
						player = p.transform;//set camera main follow by player
					}
				}
			}
		}

        float minx = Camera.main.ViewportToWorldPoint(new Vector2(0,1)).x;
		float maxx = Camera.main.ViewportToWorldPoint(new Vector2(1,1)).x;
		// miny holds the top edge and maxy the bottom edge, since viewport y 1 is the top.
		float miny = Camera.main.ViewportToWorldPoint(new Vector2(0,1)).y;
		float maxy = Camera.main.ViewportToWorldPoint(new Vector2(1,0)).y;

		// Each edge collider is one unit thick and spans twice the screen's pixel count along its
		// edge, centred on the camera's axis.
		topWall.GetComponent<BoxCollider2D>().size = new Vector2(Screen.width*2,1f);
		topWall.gameObject.transform.position = new Vector2(transform.position.x,miny);
		bottomWall.GetComponent<BoxCollider2D>().size = new Vector2(Screen.width*2,1f);
		bottomWall.gameObject.transform.position = new Vector2(transform.position.x,maxy);
		leftWall.GetComponent<BoxCollider2D>().size = new Vector2(1f,Screen.height*2);
		leftWall.gameObject.transform.position = new Vector2(minx,transform.position.y);
		rightWall.GetComponent<BoxCollider2D>().size = new Vector2(1f,Screen.height*2);
		rightWall.gameObject.transform.position = new Vector2(maxx,transform.position.y);
		
		float posx = transform.position.x;
		float posy = transform.position.y;
		cameraViewWidth = Mathf.Abs(maxx - posx)*2;
		cameraViewHeigh = Mathf.Abs(miny - posy)*2;

		// Each test puts the centre half a view inside a crossed bound; where both bounds on an
		// axis are crossed, the later test wins.
		if(minx < minXAndY.x){
			posx = minXAndY.x + cameraViewWidth/2;
		}
		if(maxx > maxXAndY.x){
			posx = maxXAndY.x - cameraViewWidth/2;
		}
		if(maxy < minXAndY.y){
			posy = minXAndY.y + cameraViewHeigh/2;
		}
		if(miny > maxXAndY.y){
			posy = maxXAndY.y - cameraViewHeigh/2;
		}
		transform.position =new Vector3(posx,posy,transform.position.z);
	}

	void TrackPlayer(){

		float targetX = transform.position.x;
		float targetY = transform.position.y;

		if (CheckXMargin()) {
			// Lerp with xSmooth 8 at a 0.02 s step closes 16% of the gap each step.
			targetX = Mathf.Lerp(transform.position.x, player.position.x, xSmooth * Time.deltaTime);
		}

		if (CheckYMargin ()) {
			targetY = Mathf.Lerp(transform.position.y, player.position.y, ySmooth * Time.deltaTime);
		}
		transform.position = new Vector3(targetX, targetY, transform.position.z);
		
	}


}
