using UnityEngine;

public class RotateOnCreate : MonoBehaviour
{
    public bool rotateX;
    public bool rotateY;
    public bool rotateZ;

    // Start is called before the first frame update
    void Start()
    {
        // Each enabled axis gets a whole-degree angle from 0 to 359, since the integer
        // Random.Range excludes its maximum.
        transform.rotation = Quaternion.Euler(
            rotateX ? Random.Range(0, 360) : 0, 
            rotateY ? Random.Range(0, 360) : 0, 
            rotateZ ? Random.Range(0, 360) : 0);
    }
}
