/*
 * Runs an on-screen joystick that drives player.move. Start finds the child parts by name and sets
 * their starting transparency. Pressing or dragging moves the knob under the pointer, keeps it
 * within radius of the centre, and picks one of four directions from its angle. Update sends that
 * direction while the joystick is held and "idle" otherwise, and releasing fades the joystick and
 * eases the knob back.
 */
using UnityEngine;

public class JoystickController : MonoBehaviour {
	
	GameObject objAnalog;
	GameObject objBG;
	GameObject objMove;
	GameObject objRoundel;
	
	bool enable = false;
	public PlayerScript player;
	Vector2 screenPoint;

	/// <summary>
	/// Copied to the CircleCollider2D every frame, so it sets the size of the touch area.
	/// </summary>
	public float radiusClick = 4f;
	float radius = 0.7f;	            //Radius
	string direction = "none";
	
	//-----Method---//
	
	//Use Start
	void Start () {
		foreach (Transform child in transform)
		{
			if (child.name == "bg") {objBG = child.gameObject;}
			else if (child.name == "roundel") {objRoundel = child.gameObject;}
			else  if (child.name == "move")    { objMove = child.gameObject; }
			else  if (child.name == "anolog")  { objAnalog = child.gameObject; }
		}
		iTween.FadeTo(objAnalog, iTween.Hash("alpha",0.5f, "time", 0));
		iTween.FadeTo(gameObject, iTween.Hash("alpha",0.3f,"time", 0));
	}
	
	// Update is called once per frame
	void Update () {

		CircleCollider2D circle = GetComponent<CircleCollider2D>();
		circle.radius = radiusClick;

		// enable is set by move and cleared by OnMouseUp.
		if (enable)
			player.move = direction;
		else
			player.move = "idle";
	}

	void OnMouseDown()
	{
		iTween.FadeTo(objAnalog, iTween.Hash("alpha",1.0f, "time", 0));
		iTween.FadeTo(gameObject, iTween.Hash("alpha",1.0f,"time", 0.2f));
		screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
		move();

	}

	void OnMouseDrag() {
		move();
	}
	
	/// <summary>
	/// Clears enable so the next Update sends "idle".
	/// </summary>
	void OnMouseUp() {
		enable = false;
		iTween.FadeTo(objAnalog, iTween.Hash("alpha",0.5f, "time", 0.5f));
		iTween.FadeTo(gameObject, iTween.Hash("alpha",0.3f,"time", 0.3f));
		iTween.MoveTo(objAnalog, new Vector2(transform.position.x, transform.position.y), 0.5f);
	}
	void move(){
		enable = true;
		Vector2 tempcurScreenPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		Vector2 currentScreenPoint = Camera.main.ScreenToWorldPoint (tempcurScreenPoint);
		

		objAnalog.transform.position=currentScreenPoint;
		
		// Pointer offset from the joystick centre.
		float zx = objAnalog.transform.position.x - transform.position.x;
		float zy = objAnalog.transform.position.y - transform.position.y;
		float r = radius;
		
		float tempzx = Mathf.Abs(zx);
		float tempzy = Mathf.Abs(zy);
		float maxzx_zy = Mathf.Sqrt(tempzx*tempzx +tempzy*tempzy);
		
		float newZy = r * tempzy/ maxzx_zy ;
		float newZx = r * tempzx/ maxzx_zy ;
		
		
		
		
		// Inside the circle the knob follows the pointer. Outside it, the offset is scaled to
		// length r with its signs kept, so with r = 0.7, (3, 4) becomes (0.42, 0.56).
		if( Mathf.Abs(zx*zx) +  Mathf.Abs(zy*zy) < r*r){

			objAnalog.transform.position = new Vector2(transform.position.x + zx,transform.position.y + zy);
		}else
		{
			if(zy<0)  newZy = -newZy;
			
			
			if(zx<0)  newZx = -newZx;
			
			
			objAnalog.transform.position = new Vector2(transform.position.x + newZx, transform.position.y + newZy);

		}	

		// The arctangent of |zy|/|zx| gives 0 to 90 degrees, which the branches spread to 0 to 360
		// going clockwise from right, so 90 is down and 270 is up. For example, an offset of (0.1,
		// -0.5) gives about 78.7, which is "down". On a shared boundary such as 135, the later
		// check wins.
		float tgw = tempzy/tempzx;
		float angle = Mathf.Atan(tgw)*Mathf.Rad2Deg;
		
		
		if(zx<0 && zy<0) angle = 180 - angle;
		
		else if(zx < 0 && zy>=0) angle = 180 + angle;
		
		else if(zx>0 && zy >=0) angle = 360 - angle; 
		
		if(angle >= 45 && angle<=135) 
			direction = "down";
		
		if(angle >= 135  && angle <=225) 
			direction = "left";
		
		if(angle >= 225  && angle <=315) 
			direction = "up";
		
		if(angle >= 315 || angle <=45)
			direction = "right";
		
	}
}
