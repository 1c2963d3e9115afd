using UnityEngine;

/// <summary>
/// Static fields keep the settings when scenes load.
/// </summary>
public class GameSave : MonoBehaviour {
	public static bool audioSound = true;
	public static bool audioMusic = true;
	
	/// <summary>
	/// A count, set from the picker index plus 1.
	/// </summary>
	public static int enemyQuatity = 3;
	
	public static int indexMap ;//0: map tĩnh, 1:map động
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
