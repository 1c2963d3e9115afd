/*
 * Centres a knob GUITexture inside its parent GUITexture when it starts, then moves the knob by an
 * offset from that centre.
 */
using UnityEngine;

public class JoystickAnalog : MonoBehaviour {

    GUITexture gui;
    GUITexture guiParent;
    Vector2 defaultPos;

    // Use this for initialization
    void Start()
    {

        gui = GetComponent<GUITexture>();
        guiParent = transform.parent.GetComponent<GUITexture>();
        float x = guiParent.pixelInset.x + ((guiParent.pixelInset.width - gui.pixelInset.width) / 2);
        float y = guiParent.pixelInset.y + ((guiParent.pixelInset.height - gui.pixelInset.height) / 2);
        gui.pixelInset = new Rect(x, y, gui.pixelInset.width, gui.pixelInset.height);
        defaultPos = new Vector2(x, y);
    }

    // Update is called once per frame
    void Update()
    {
    
	}

    /// <summary>
    /// The offset is measured from the centred start, not added to the last position, so
    /// setPos(0,0) recentres the knob; Start must have run first.
    /// </summary>
    public void setPos(float x, float y)
    {
        gui.pixelInset = new Rect( defaultPos.x + x, defaultPos.y + y, gui.pixelInset.width, gui.pixelInset.height);
    }

}
