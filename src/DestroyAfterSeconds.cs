/*
 * Removes its own GameObject lifespan seconds after Start runs.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    public float lifespan;

    void Start()
    {
        Destroy(this.gameObject, lifespan);
    }
}
