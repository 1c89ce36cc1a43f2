/*
 * Raises difficulty one level every difficultyIncreaseRate seconds until MaxDifficulty or game
 * over. Each level interpolates ball minimum speed, paddle speed and block cooldown between their
 * start and end values.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class LevelUpEvent : UnityEvent<int>
{

}

public class GameDifficultyManager : MonoBehaviour
{
    public int MaxDifficulty = 100;

    public int currentDifficulty;
    public float difficultyIncreaseRate;
    float difficultyTimer;

    public float minBallSpeed;
    public float maxBallSpeed;

    public float minPaddleSpeed;
    public float maxPaddleSpeed;

    public float startBlockCooldown = 5f;
    public float finishBlockCooldown = 2f;

    public LevelUpEvent onLevelUp;

    public static GameDifficultyManager instance;

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentDifficulty == MaxDifficulty || GameState.instance.isGameOver)
        {
            return;
        }

        // difficultyTimer starts at 0, so the first unpaused Update levels up at once.
        difficultyTimer -= Time.deltaTime;
        if (difficultyTimer <= 0)
        {
            LevelUp();
        }
    }

    private void LevelUp()
    {
        difficultyTimer = difficultyIncreaseRate;
        currentDifficulty++;

        Debug.Log("Level up!!");

        if (onLevelUp != null)
        {
            onLevelUp.Invoke(currentDifficulty);
        }

        // Ball gets faster
        // Paddle gets faster
        // Blocks increase in power/decrease in rate
        var t = currentDifficulty / (float)MaxDifficulty;
        // Only the current ball changes; Ball uses minSpeed as its launch speed and as the floor
        // after each bounce.
        GameState.instance.CurrentBall.minSpeed = Mathf.Lerp(minBallSpeed, maxBallSpeed, t);
        GameState.instance.Paddle.maxSpeed = Mathf.Lerp(minPaddleSpeed, maxPaddleSpeed, t);
        // The new cooldown applies from the next placement; a running timer is left alone.
        BlockPlacer.instance.cooldown = Mathf.Lerp(startBlockCooldown, finishBlockCooldown, t);
    }
}
