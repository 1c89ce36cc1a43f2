/*
 * Central singleton for one game session. It wires sound and score listeners to the ball and to
 * each registered block, and tracks the block area. It detects game over when no life block
 * remains, then shows the plain or the high-score game-over UI. Update freezes time once, raises
 * GAME_OVER, and restarts on Space.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GameStateEvent : UnityEvent<EGameEventType>
{

}

public class GameState : MonoBehaviour
{
    public static GameState instance;
    public Ball BallPrefab;
    public Ball CurrentBall;
    public Paddle Paddle;

    public SoundManager soundManager;
    public ScoreManager scoreManager;

    public GameObject gameOver;
    public GameObject gameOverWithScore;
    public GameObject winUI;
    public GameObject startUI;

    public StagedActivation brokenBlockPrefab;

    public BlockArea blockArea = new BlockArea();
    public bool isGameOver;

    public EGameEventType gameState;

    public GameStateEvent globalGameEvents;

    public void Awake()
    {
        instance = this;
        // Starts in NOT_STARTED, so Update raises no GAME_OVER event before StartGame.
        gameState = EGameEventType.NOT_STARTED;
        gameOver.SetActive(false);
        winUI.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        soundManager.OnMainMenu();

        globalGameEvents.AddListener(soundManager.OnGameEvent);
        globalGameEvents.AddListener(scoreManager.OnGameEvent);

        CurrentBall.onCollisionPaddle.AddListener(soundManager.OnHitPaddle);
        CurrentBall.onCollisionWall.AddListener(soundManager.OnHitWall);

        var scoreText = GameObject.Find("SCORE");
        if (scoreText != null)
        {
            scoreManager.scoreText = scoreText.GetComponent<TMPro.TextMeshProUGUI>();
        }

        // Set elsewhere to skip the start screen; RestartGame clears it.
        if (ScenePersistance.StartImmediately)
        {
            StartGame();
        }

    }

    public void BlockCreated(Block newBlock)
    {
        blockArea.AddNewBlock(newBlock);
        // Life here already includes any neighbour bonus added before Start.
        soundManager.OnPlaceBlock(newBlock.blockType, newBlock.Life, newBlock.startLife);
        scoreManager.OnPlaceBlock(newBlock.blockType, newBlock.Life, newBlock.startLife);

        newBlock.onCollisionBlock.AddListener(scoreManager.OnHitBlock);
        newBlock.onCollisionBlock.AddListener(soundManager.OnHitBlock);
        // The dead event gets only the sound listener; the score listener is attached to hits
        // alone.
        newBlock.onCollisionBlockDead.AddListener(soundManager.OnDestroyedBlock);
    }

    public void BlockDied(Block deadBlock)
    {
        blockArea.RemoveBlock(deadBlock);
        // Do a little broken block effect
        var brokenBlock = Instantiate(brokenBlockPrefab, deadBlock.transform.position, Quaternion.identity);
        // The debris takes the dead block's tint so it matches.
        Color colour = deadBlock.sprite.color;
        brokenBlock.sprites.ForEach(s => { s.color = colour; });
        Destroy(deadBlock.gameObject);

        if (!blockArea.LifeBlocksExist)
        {
            isGameOver = true;
            // RankAttained returns null when the score misses the top ten, which shows the plain
            // game-over UI.
            var rank = HighscoreManager.instance.RankAttained(scoreManager.score);
            if (rank != null)
            {

                gameOverWithScore.SetActive(true);
                HighScoreUIManager.Instance.Show(rank.Value, scoreManager.score.ToString("0"));
            }
            else
            {
                gameOver.SetActive(true);
            }

        }
    }

    public void RestartGame()
    {
        // LoadScene completes on a later frame, so the lines below still run on this instance and
        // its listeners.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        isGameOver = false;
        gameState = EGameEventType.START;
        Time.timeScale = 1.0f;

        // Cleared so the reloaded scene shows the start UI, not starting at once.
        ScenePersistance.StartImmediately = false;

        globalGameEvents.Invoke(EGameEventType.START);
    }

    public void StartGame()
    {
        isGameOver = false;
        gameState = EGameEventType.START;
        Time.timeScale = 1.0f;
        startUI.SetActive(false);
        globalGameEvents.Invoke(EGameEventType.START);
    }

    // Update is called once per frame
    void Update()
    {
        if (isGameOver)
        {
            // gameState acts as a latch, so GAME_OVER is raised once. Time stays frozen even
            // before the game starts.
            if (gameState != EGameEventType.GAME_OVER)
            {
                Time.timeScale = 0f;
                if (gameState != EGameEventType.NOT_STARTED)
                {
                    gameState = EGameEventType.GAME_OVER;
                    globalGameEvents.Invoke(EGameEventType.GAME_OVER);
                    Time.timeScale = 0f;
                }
            }

            // Space restarts even while the high-score entry is shown, and no score is saved.
            if (Input.GetKeyUp(KeyCode.Space))
            {
                RestartGame();
            }
        }
    }

    /// <summary>
    /// Keeps the old ball's minSpeed, so difficulty carries over. It reattaches the sound listeners
    /// and places the ball above the paddle. Example: paddle at y -4, scale y 0.5, ball scale 0.3
    /// gives -3.35.
    /// </summary>
    public void NewBall()
    {
        var minSpeed = CurrentBall.minSpeed;
        CurrentBall = Instantiate(BallPrefab);
        CurrentBall.minSpeed = minSpeed;
        CurrentBall.onCollisionPaddle.AddListener(soundManager.OnHitPaddle);
        CurrentBall.onCollisionWall.AddListener(soundManager.OnHitWall);
        CurrentBall.transform.position = this.Paddle.transform.position
                + new Vector3(0, this.Paddle.transform.localScale.y + (CurrentBall.transform.localScale.y / 2), 0);
    }
}
