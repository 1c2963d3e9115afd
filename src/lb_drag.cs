/*
 * Drags the object with the mouse, keeping the point grabbed at press under the cursor rather than
 * snapping its centre there.
 */
using UnityEngine;

public class lb_drag : MonoBehaviour {
	private Vector3 screenPoint;
	private Vector3 offset;
	
	void OnMouseDown() { 
		// This screen depth is reused when converting the cursor.
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}
	void OnMouseDrag(){ 
		
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;        
		
		transform.position = curPosition;         
	}
}
