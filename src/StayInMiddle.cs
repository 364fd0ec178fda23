/*
 * Each frame moves this object to the midpoint of t1 and t2.
 */
using UnityEngine;

public class StayInMiddle : MonoBehaviour {

    public Transform t1;
    public Transform t2;

    // Update is called once per frame
    void Update()
    {
        this.gameObject.transform.position = CreateMiddlePoint(t1.position, t2.position);
    }
    protected Vector3 CreateMiddlePoint(Vector3 p1, Vector3 p2)
    {
        // Example: (0,0,0) and (2,4,6) give (1,2,3).
        return new Vector3((p1.x + p2.x) / 2, (p1.y + p2.y) / 2, (p1.z + p2.z) / 2);
    }

}
