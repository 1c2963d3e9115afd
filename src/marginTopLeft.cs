/*
 * Every frame, pins the object at fixed offsets from the camera view's top-left corner.
 */
using UnityEngine;

public class marginTopLeft : MonoBehaviour
{

	float itemWidth;
	float itemHeight;

	/// <summary>
	/// Margins are in world units, measured from that corner.
	/// </summary>
	public float marginTop = 80;
	public float marginLeft = 80;

	public void Start ()
	{

	}

	public void Update ()
	{
	


		gameObject.transform.position = new Vector3 (
		Camera.main.ViewportToWorldPoint (new Vector2 (0.0f, 1.0f)).x + itemWidth + marginLeft,
		Camera.main.ViewportToWorldPoint (new Vector2 (0.0f, 1.0f)).y - marginTop, 
		                                                           transform.position.z);
	}



}
