/*
 * Moves the paddle horizontally each physics step, either straight to the mouse's world x or, with
 * useMouse off, toward the current ball's x. It registers itself with GameState in Start and
 * learns its travel limits from its first collision with each wall.
 */
using UnityEngine;

public class Paddle : MonoBehaviour
{
    public bool useMouse = true;
    /// <summary>
    /// Per-second cap: at 2 with a 0.02 s fixed step, the paddle moves at most 0.04 units per step.
    /// </summary>
    public float maxSpeed = 2f; // only for AUTOPLAY
    public BoxCollider2D leftWall;
    public BoxCollider2D rightWall;
    /// <summary>
    /// Zero means the limit is not learned yet, and no clamp applies.
    /// </summary>
    private float minX = 0f;
    private float maxX = 0f;
    private float lastX;
    private Camera mainCamera;

    // Start is called before the first frame update
    void Start()
    {
        this.mainCamera = Camera.main;
        GameState.instance.Paddle = this;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("wall"))
        {
            // The limit is the x from the last Update, taken before the collision, and it is
            // recorded only once per wall.
            if (minX == 0f && collision.collider.gameObject == leftWall.gameObject)
            {
                minX = lastX;
            }

            if (maxX == 0f && collision.collider.gameObject == rightWall.gameObject)
            {
                maxX = lastX;
            }
        }
    }

    void Update()
    {
        // Sampled in Update so that a collision callback sees a position from before the physics
        // step.
        lastX = transform.position.x;
    }

    void FixedUpdate()
    {
        if (this.useMouse)
        {
            Vector3 oldPos = this.transform.position;
            Vector3 mouseWorldPos = mainCamera.ScreenToWorldPoint(Input.mousePosition);

            // Jumps to the mouse at once, with no speed cap, unlike the autoplay branch.
            transform.position = new Vector3(mouseWorldPos.x, oldPos.y, 0);
            
            float newX = transform.position.x;
            if (minX != 0f && newX <= minX) 
            {
                transform.position = new Vector3(minX, oldPos.y, oldPos.z);
                return;
            }

            if (maxX != 0f && newX >= maxX)
            {
                transform.position = new Vector3(maxX, oldPos.y, oldPos.z);
                return;
            }
        } else 
        {
            Vector3 oldPos = this.transform.position;
            Ball ball = GameState.instance.CurrentBall;
            float x = ball.transform.position.x;

            // MoveTowards never overshoots, so the paddle stops exactly on the ball's x once it is
            // within one step.
            transform.position = Vector3.MoveTowards(oldPos, new Vector3(x, oldPos.y, oldPos.z), maxSpeed * Time.fixedDeltaTime);
            
            float newX = transform.position.x;
            if (minX != 0f && newX <= minX) 
            {
                transform.position = new Vector3(minX, oldPos.y, oldPos.z);
                return;
            }

            if (maxX != 0f && newX >= maxX)
            {
                transform.position = new Vector3(maxX, oldPos.y, oldPos.z);
                return;
            }
        }
    }
}
