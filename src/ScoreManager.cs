/*
 * Scores the game. Score grows each unpaused frame by the multiplier, and placing a block adds a
 * lump sum. Hits on LIFE blocks lower the multiplier as their life drops. Game events pause or
 * resume scoring.
 */
using TMPro;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public float startMultiplier = 3f;
    public float blockMultiplier = 3f;

    /// <summary>
    /// Starts paused, so nothing accrues until START or CONTINUE arrives.
    /// </summary>
    public bool paused = true;
    public float multiplier;
    public float score;
    public float startupTime;
    public float lastTime;

    public TextMeshProUGUI scoreText;

    void Start()
    {
        this.multiplier = startMultiplier;
        this.score = 0f;
        this.startupTime = Time.realtimeSinceStartup;
    }

    void TogglePaused(bool pause)
    {
        paused = pause;
    }

    void Update()
    {
        if (paused)
        {
            return;
        }

        // Frame-rate independent: at multiplier 3, about 3 points a second.
        this.score += Time.deltaTime * multiplier;

        // The text shows the rounded score, while the stored score keeps its fraction.
        scoreText.text = "" + Mathf.Round(score);
    }

    public void OnPlaceBlock(EBlockType type, int life, int startLife)
    {
        // Example: startLife 3, multiplier 3 and blockMultiplier 3 add 27.
        this.score += Mathf.Max(life, startLife) * this.multiplier * this.blockMultiplier;
    }

    public void OnHitBlock(EBlockType type, int life, int startLife)
    {
        if (type == EBlockType.LIFE)
        {
            // Lerp clamps, so full life gives startMultiplier and zero life gives 0.5. Example:
            // life 1 of 3 with startMultiplier 3 gives about 1.33.
            this.multiplier = Mathf.Lerp(0.5f, this.startMultiplier, (float)life / startLife);
        }
    }

    public void OnGameEvent(EGameEventType gameEvent)
    {
        // NOT_STARTED matches no case and leaves the paused state unchanged.
        switch (gameEvent) {
            case EGameEventType.START:
            case EGameEventType.CONTINUE:
                this.TogglePaused(false);
                break;
            case EGameEventType.PAUSE:
            case EGameEventType.GAME_WIN:
            case EGameEventType.GAME_OVER:
                this.TogglePaused(true);
                break;
        }
    }
}
