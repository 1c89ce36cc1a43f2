using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour
{
    private Vector3 startVelocity;
    public float minSpeed = 0;

    public CollisionEvent onCollisionWall;
    public CollisionEvent onCollisionPaddle;

    private Vector3 lastFrameVelocity;
    private Rigidbody2D rb;

    public float TimeOutLength = 1.0f;

    bool inTimeOut = false;

    public Vector2 StartVelocity
    {
        get
        {
            // Random.Range with ints excludes the upper bound, so 46 gives angles from -45 to 45
            // inclusive.
            var angle = Random.Range(-45, 46); // Keeping this between -45 and 45 degree off vertical may be important
                                               // If people want richer movement the difficulty should come from a rising speed
            var vel = new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
            // Launch speed is always minSpeed, so a zero minSpeed launches a stationary ball.
            return vel.normalized * minSpeed;
        }
    }

    public IEnumerator Timeout()
    {
        // Trigger miss sound
        SoundManager.instance.OnPaddleMiss();

        // Stop ball and move to top
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Fixed reset point the ball waits at during the timeout.
        transform.position = new Vector3(0, -3.95f, 0);

        // Wait
        yield return new WaitForSeconds(TimeOutLength);

        // Restart & launch ball
        GetComponent<Rigidbody2D>().velocity = StartVelocity;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = StartVelocity;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Hitting the "Finish" collider counts as a miss and skips bounce, damage and sound
        // events.
        if (collision.collider.CompareTag("Finish"))
        {
            StartCoroutine(Timeout());
        }
        else
        {
            Bounce(collision.contacts[0].normal);

            var block = collision.gameObject.GetComponent<Block>();
            if (block != null)
            {
                // Block.Life's setter handles clamping, damage sprite, events and death.
                block.Life--;
            }
            else if (collision.gameObject.GetComponent<Paddle>() != null)
            {
                onCollisionPaddle.Invoke();
            }
            else
            {
                onCollisionWall.Invoke();
            }
        }


    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is cached each frame because by the time OnCollisionEnter2D runs the physics
        // step has already changed rb.velocity.
        lastFrameVelocity = rb.velocity;
    }

    private void Bounce(Vector3 collisionNormal)
    {
        var speed = lastFrameVelocity.magnitude;
        var newVel = Vector3.Reflect(lastFrameVelocity.normalized, collisionNormal);

        // For players facing it is a problem for balls to get stuck going vertical or horizontal for a long period
        var direction = new Vector2(newVel.x, newVel.y);
        direction = direction.normalized;
        // Nearly horizontal travel (x within 5% of unit length) is nudged 0.07 radians toward up
        // or down so the ball does not shuttle sideways for long.
        if (1 - Mathf.Abs(direction.x) < 0.05f)
        {
            newVel = Vector3.RotateTowards(newVel, direction.y < 0 ? Vector3.down : Vector3.up, 0.07f, 0.07f);
        }
        else if (1 - Mathf.Abs(direction.y) < 0.03f)
        {
            newVel = Vector3.RotateTowards(newVel, direction.x < 0 ? Vector3.left : Vector3.right, 0.07f, 0.07f);
        }

        // When x and y cancel out, for example (0.7, -0.7), the ball is sent straight back along
        // its previous path.
        if (Mathf.Abs(newVel.x + newVel.y) < 0.01f)
        {
            newVel = lastFrameVelocity.normalized * -1;
        }

        // Speed never drops below minSpeed, so a difficulty rise takes effect on the next bounce
        // even if the ball was slower.
        rb.velocity = newVel * Mathf.Max(speed, minSpeed);
    }
}
