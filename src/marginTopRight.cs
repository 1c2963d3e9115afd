using UnityEngine;

public class marginTopRight : MonoBehaviour
{
	public float marginTop = 80;
	
	public float marginRight = 80;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Set every frame so the item stays marginRight and marginTop inside the top-right corner.
		gameObject.transform.position = new Vector3 (
		Camera.main.ViewportToWorldPoint (new Vector2 (1.0f, 1.0f)).x  - marginRight,
		Camera.main.ViewportToWorldPoint (new Vector2 (1.0f, 1.0f)).y - marginTop, 
		                                              transform.position.z);
	}


}
