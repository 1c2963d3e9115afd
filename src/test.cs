using UnityEngine;

public class test : MonoBehaviour
{

    public GameObject obj1;
    public GameObject obj2;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Same centre-based rect overlap test as PlayerScript.collision2Obj.
    /// </summary>
    public bool collision2Obj(Rect obj1, Rect obj2)
    {
        float z1 = obj1.x - (obj1.width / 2);
        float z2 = obj1.y - (obj1.height / 2);
        float z3 = z1 + obj1.width;
        float z4 = z2 + obj1.height;


        float x1 = obj2.x - (obj2.width / 2);
        float x2 = obj2.y - (obj2.height / 2);
        float x3 = x1 + obj2.width;
        float x4 = x2 + obj2.height;


        if (z4 < x2) //obj1 duoi obj2
            return false;
        if (z2 > x4) //obj1 tren obj2
            return false;
        if (z3 < x1) //obj1 trai obj2
            return false;
        if (z1 > x3) //obj1 phai obj2
            return false;



        return true;
    }
}
