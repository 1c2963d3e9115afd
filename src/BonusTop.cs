using UnityEngine;

/// <summary>
/// Pins an object to a screen edge every frame, offset in world units, so it stays put while the
/// camera moves.
/// </summary>
public class BonusTop : MonoBehaviour {

	public float marginLeft;
	public float marginRight;
	public float marginTop = 80;

	public bool topAlign;
	public bool rightAlign;
	public bool leftAlign;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(topAlign){//truong hop o tren top
			// Viewport y=1 is the top edge. marginTop pushes the object down from it.
			gameObject.transform.position = new Vector3(transform.position.x, Camera.main.ViewportToWorldPoint(new Vector2(0,1)).y - marginTop, transform.position.z);
		}
		if(rightAlign){//truong hop o phai
			gameObject.transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector2(1,1)).x - marginRight, transform.position.y, transform.position.z);
		}
		if(leftAlign){
			gameObject.transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector2(0,1)).x + marginLeft,transform.position.y, transform.position.z);
		}
	}
}
