using UnityEngine;

public class WoodExplosionScript : MonoBehaviour
{
    public bool alive;
	// Use this for initialization
	void Start ()
    {
	    // Only instances with alive set remove themselves after 0.7 s.
	    if(alive)
        Invoke("destroy", 0.7F);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void destroy()
    {
        Object.Destroy(this.gameObject);
    }
}
