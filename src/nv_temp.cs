using UnityEngine;

public class nv_temp : MonoBehaviour {
	public Animator anim; //khai bao bien anim

	void Start () {
		anim = GetComponent<Animator> (); //lay component animator tu ben ngoai
	}
	
	void Update () {
	}

	/// <summary>
	/// Fires once, when the colliders begin to overlap, so each pull is one move.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll) {
		GameObject nhen = GameObject.Find ("16_spider"); // Tìm đối tượng nhen 
		if (coll.gameObject.tag == "16_spider") { // Nếu va chạm bắt đầu có tag = nhen
			nhen.GetComponent<Animator>().Play("nhen"); // thì con nhen di chuyển				
			
			iTween.MoveBy(nhen, new Vector3(0,2.2f,0),2); // di chuyển đối tượng
			
			// Rises 2.1 units against the spider's 2.2, both over two seconds.
			iTween.MoveBy(gameObject, new Vector3(0, 2.1f,0), 2); // elsa được kéo lên
			gameObject.rigidbody2D.gravityScale = 0; // chuyên động được đặt =0 không rơi xuống
			
		}
	}
}
