using UnityEngine;

public class MeshTextLayer : MonoBehaviour {

    public string layer;
    public int order;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Reapplied every frame, so sorting layer and order changes take effect at once.
        this.gameObject.GetComponent<MeshRenderer>().sortingLayerName = this.layer;
        this.gameObject.GetComponent<MeshRenderer>().sortingOrder = this.order;
	}
}
