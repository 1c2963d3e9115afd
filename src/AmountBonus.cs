/*
 * Displays the integer amount as text on a TextMesh every frame.
 */
using UnityEngine;

public class AmountBonus : MonoBehaviour {


    public TextMesh txt;
    public int amount;

	void Start () {
	
	}
	
	void Update () {
        this.txt.text = this.amount + string.Empty;
	}
}
