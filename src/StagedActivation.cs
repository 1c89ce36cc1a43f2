/*
 * Releases the listed rigidbodies one at a time, making each dynamic and giving it a small
 * impulse, with activationDelay seconds between releases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StagedActivation : MonoBehaviour
{
    public List<Rigidbody2D> bodies;
    public float activationDelay;
    public List<SpriteRenderer> sprites;

    IEnumerator Activate(float time) {
        foreach (Rigidbody2D body in bodies) {
            body.bodyType = RigidbodyType2D.Dynamic;
            // The impulse is (1, 1), applied at a point 0.01 right of and 0.5 above this object's
            // position.
            body.AddForceAtPosition(Vector2.one, transform.position - new Vector3(-0.01f, -0.5f, 0), ForceMode2D.Impulse);
            // The wait comes after each body, so the first body is released immediately.
            yield return new WaitForSeconds(time);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Activate(this.activationDelay));
    }
}
