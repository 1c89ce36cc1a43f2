/*
 * Plays whole scenarios through text commands and checks their visible results: placing blocks and
 * the cooldown, the queue display and preview, ball bounces and misses, block damage, scoring,
 * difficulty steps, music, cheats and game over. Each test sets up positions with Throw and Park,
 * advances time with "wait", and then reads the game state, the block list or the printed "sound:"
 * lines. A "wait 0.02" matches one physics step of Time.fixedDeltaTime, which gives a click time
 * to take effect before the test reads the result.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class PlayTests : SceneTests
{
    [Fact]
    public void StartButtonLeavesTheMenuAndStartsPlay()
    {
        Assert.NotNull(GameObject.Find("Menu"));
        Play("press Start", "wait 1");
        Assert.Null(GameObject.Find("Menu"));
        Assert.Equal(EGameEventType.START, Game.gameState);
        // The score range allows for frame timing. The score grows by about 3 in one second of
        // play, as the score test below checks more tightly.
        Assert.InRange(Game.scoreManager.score, 2.5f, 3.5f);
        Assert.Matches("sound: backgroundLoop[01]", Output);
    }

    [Fact]
    public void ClickInTheBuildAreaPlacesTheNextBlock()
    {
        Play("press Start");
        Park();
        // The colour is read before the click, so the test can show that the placed block took the
        // colour at the head of the queue.
        var colour = BlockPlacer.instance.NextColour;
        Play("click 1 1", "wait 0.02");
        var block = BlockAt(1, 1);
        Assert.Equal(new Vector3(1, 1), block.transform.position);
        Assert.Equal(colour, block.Colour);
        Assert.Equal(BlockColouring.instance.GetColour(colour), block.sprite.color);
        Assert.Equal(3, block.Life);
        Assert.True(BlockPlacer.instance.cooldownTimer > 0);
        Assert.Contains("sound: placeBlock", Output);
    }

    [Fact]
    public void ClicksDuringCooldownOnABlockOrOutsideTheAreaPlaceNothing()
    {
        Play("press Start");
        Park();
        // The second click falls within the cooldown started by the first, so no block appears at
        // (2,1).
        Play("click 1 1", "click 2 1", "wait 0.02");
        Assert.Null(BlockAt(2, 1));
        // After the cooldown ends, clicks on the occupied (1,1), at (1,-4) and at (5,1) place
        // nothing. The count stays at 4: the three life blocks plus the block placed first.
        Play("wait 5", "click 1 1", "click 1 -4", "click 5 1", "wait 0.02");
        Assert.Equal(4, Blocks.Count);
        // No wait comes before this click, so the rejected clicks above did not restart the
        // cooldown.
        Play("click 2 1", "wait 0.02");
        Assert.NotNull(BlockAt(2, 1));
    }

    [Fact]
    public void MatchingNeighboursGiveEachOtherLifeAndOtherColoursDoNot()
    {
        Play("press Start");
        Park();
        // The next three colours are forced to Red, Red, Green. Each "wait 5" clears the cooldown
        // before the next click.
        BlockPlacer.instance.colourQueue.InsertRange(0, new[] { BlockColour.Red, BlockColour.Red, BlockColour.Green });
        Play("click 1 1", "wait 5", "click 2 1", "wait 5", "click 1 0", "wait 0.02");
        // The two red neighbours each gain a life, going from 3 to 4, while the green block below
        // (1,1) keeps 3.
        Assert.Equal(4, BlockAt(1, 1).Life);
        Assert.Equal(4, BlockAt(2, 1).Life);
        Assert.Equal(3, BlockAt(1, 0).Life);
    }

    [Fact]
    public void QueueDisplayShowsTheQueueAfterABlockIsTaken()
    {
        Play("press Start");
        Park();
        var display = BlockQueueDisplayManager.instance;
        // Item 1 is painted black first, so a match afterwards proves the display was redrawn
        // after the click.
        display.item1.color = new Color(0, 0, 0);
        Play("click 1 1");
        var queue = BlockPlacer.instance.colourQueue;
        var shown = new[] { display.item1, display.item2, display.item3, display.item4 };
        Assert.Equal(queue.Select(BlockColouring.instance.GetColour), shown.Select(s => s.color));
        Assert.Equal(BlockPlacer.instance.appearanceQueue, shown.Select(s => s.sprite));
    }

    [Fact]
    public void PreviewFollowsThePointerOverFreeCellsOnly()
    {
        var preview = BlockPlacer.instance.potentialBlock;
        Play("move 2 2");
        // Before Start the preview stays hidden.
        Assert.False(preview.gameObject.activeInHierarchy);
        Play("press Start");
        Park();
        Play("move 2 2");
        Assert.True(preview.gameObject.activeInHierarchy);
        Assert.Equal(new Vector3(2, 2), preview.transform.position);
        Assert.False(preview.cross.activeInHierarchy);
        Assert.Equal(0.7f, preview.GetComponent<SpriteRenderer>().color.a);
        // While the cooldown runs, the preview on a free cell fades to 0.3 alpha and its height
        // shrinks below 0.3.
        Play("click 2 2", "move 3 2");
        Assert.Equal(0.3f, preview.GetComponent<SpriteRenderer>().color.a);
        Assert.True(preview.transform.localScale.y < 0.3f);
        // An occupied cell hides the preview.
        Play("move 2 2");
        Assert.False(preview.gameObject.activeInHierarchy);
        // A motionless ball sits in the cell at (-2,-1), and the preview over it shows the cross.
        Throw(-2, -1, 0, 0);
        Play("move -2 -1");
        Assert.True(preview.cross.activeInHierarchy);
    }

    [Fact]
    public void BallBouncesOffWallsAndThePaddle()
    {
        Play("press Start");
        // The ball is sent straight up at the top wall. It comes back down, and after three more
        // seconds it reaches the paddle.
        Throw(-1.5f, 3, 0, 3);
        Play("wait 1");
        Assert.Contains("sound: hitWall", Output);
        Assert.True(BallBody.velocity.y < 0);
        Play("wait 3");
        Assert.Contains("sound: hitPaddle", Output);
        Assert.True(BallBody.velocity.y > 0);
    }

    [Fact]
    public void BounceNudgesNearHorizontalAndNearVerticalTravel()
    {
        Play("press Start");
        // Travel that is almost horizontal turns back off the right wall with its small vertical
        // part raised to 0.2–0.3. The second throw checks the same for almost vertical travel, and
        // the raised part keeps the sign of its original -0.01.
        Throw(3, 0, 3, 0.01f);
        Play("wait 0.7");
        Assert.True(BallBody.velocity.x < 0);
        Assert.InRange(BallBody.velocity.y, 0.2f, 0.3f);
        Throw(-1.5f, 3, -0.01f, 3);
        Play("wait 1");
        Assert.True(BallBody.velocity.y < 0);
        Assert.InRange(BallBody.velocity.x, -0.3f, -0.2f);
    }

    [Fact]
    public void MissedBallWaitsAtTheResetPointThenRelaunches()
    {
        Play("press Start");
        // The ball starts below the paddle moving down, so it misses at once.
        Throw(-3.5f, -4.7f, 0, -3);
        Play("wait 0.2");
        Assert.Contains("sound: paddleMiss", Output);
        // After the miss the ball is held at rest at (0, -3.95). Within a second it launches
        // upward at exactly minSpeed.
        Assert.Equal(new Vector3(0, -3.95f), Game.CurrentBall.transform.position);
        Assert.Equal(Vector2.zero, BallBody.velocity);
        Play("wait 1");
        Assert.Equal(Game.CurrentBall.minSpeed, BallBody.velocity.magnitude, 3);
        Assert.True(BallBody.velocity.y > 0);
    }

    [Fact]
    public void BallDamagesThenBreaksABlock()
    {
        Play("press Start");
        Park();
        Play("click 1 1", "wait 0.02");
        var block = BlockAt(1, 1);
        // Each hit removes one life, from 3 down to 0. The regular expressions allow either of two
        // sounds when the block dies.
        HitFromBelow(1, 1);
        Assert.Equal(2, block.Life);
        Assert.Equal("damage2", block.damageRenderer.sprite.name);
        Assert.True(block.damageRenderer.gameObject.activeInHierarchy);
        Assert.Contains("sound: hitBlock\n", Output);
        HitFromBelow(1, 1);
        Assert.Contains("sound: hitBlockDamaged", Output);
        HitFromBelow(1, 1);
        Assert.Null(BlockAt(1, 1));
        Assert.Null(GameObject.Find("Block(Clone)"));
        Assert.Matches("sound: hitBlockDead2?\n", Output);
        // The debris takes the block's tint, starts as dynamic bodies, and is removed within 1.5
        // seconds.
        var broken = GameObject.Find("Broken Block(Clone)").GetComponent<StagedActivation>();
        Assert.All(broken.sprites, s => Assert.Equal(block.sprite.color, s.color));
        Assert.Equal(RigidbodyType2D.Dynamic, broken.bodies[0].bodyType);
        Play("wait 1.5");
        Assert.Null(GameObject.Find("Broken Block(Clone)"));
    }

    [Fact]
    public void LosingTheLastLifeBlockEndsTheGameAndSpaceRestarts()
    {
        // Ten scores of 100000 fill the table, so this game's score cannot place. The game then
        // ends on the Game Over screen instead of High Score.
        for (var i = 0; i < 10; i++)
        {
            HighscoreManager.instance.AddScore("TOP", 100000);
        }
        Play("press Start");
        Park();
        BreakLifeBlocks();
        Assert.True(Game.isGameOver);
        Assert.Equal(EGameEventType.GAME_OVER, Game.gameState);
        // The game pauses by setting timeScale to 0. Pressing Space builds a new GameState, sets
        // the scale back to 1 and shows the menu.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Game Over"));
        Assert.Contains("sound: gameOverOnce", Output);
        var ended = Game;
        Play("key Space");
        Assert.NotSame(ended, Game);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void PaddleFollowsTheBallOrTheMouseWithinLearnedWallLimits()
    {
        var paddle = Game.Paddle;
        Play("press Start");
        Throw(3, -2, 0, 0);
        Play("wait 0.5");
        // The paddle chases the motionless ball at maxSpeed. After 0.5 seconds it has moved
        // maxSpeed × 0.5 from x = 0.
        Assert.Equal(paddle.maxSpeed * 0.5f, paddle.transform.position.x, 2);
        paddle.useMouse = true;
        Play("move -2 0");
        Assert.Equal(-2, paddle.transform.position.x);
        // The paddle stops at 3.9, and pointer moves further out do not push it past that limit.
        // The same holds on the left side at -3.9.
        Play("move 3.9 0", "move 4.2 0", "move 4.8 0");
        Assert.Equal(3.9f, paddle.transform.position.x, 3);
        Play("move -3.9 0", "move -4.2 0", "move -4.8 0");
        Assert.Equal(-3.9f, paddle.transform.position.x, 3);
    }

    [Fact]
    public void DifficultyRisesOverTime()
    {
        var difficulty = GameDifficultyManager.instance;
        Play("press Start");
        Assert.Equal(1, difficulty.currentDifficulty);
        Park();
        Play("wait 15");
        Assert.Equal(2, difficulty.currentDifficulty);
        // Difficulty 2 interpolates each value at 2/9. The ball's minSpeed becomes 3 + 4 × 2/9 ≈
        // 3.89, the paddle's maxSpeed ≈ 2.67, and the cooldown falls from 5 to ≈ 4.33.
        Assert.Equal(Mathf.Lerp(3, 7, 2 / 9f), Game.CurrentBall.minSpeed);
        Assert.Equal(Mathf.Lerp(2, 5, 2 / 9f), Game.Paddle.maxSpeed);
        Assert.Equal(Mathf.Lerp(5, 2, 2 / 9f), BlockPlacer.instance.cooldown);
        Assert.Contains("Level up!!", Output);
        Assert.Contains("sound: gameLevelUp", Output);
    }

    [Fact]
    public void ScoreGrowsEachSecondAndWithEachBlock()
    {
        var score = Game.scoreManager;
        Play("wait 1");
        // Before Start no score accrues.
        Assert.Equal(0, score.score);
        Play("press Start");
        Park();
        Play("wait 1");
        Assert.InRange(score.score, 2.9f, 3.1f);
        // The SCORE label shows the rounded score.
        Assert.Equal(Mathf.Round(score.score).ToString(), GameObject.Find("SCORE").GetComponent<TextMeshProUGUI>().text);
        var before = score.score;
        Play("click 1 1", "wait 0.02");
        // Placing a block adds a fixed 27 + 0.12 to the score.
        Assert.Equal(before + 27 + 0.12f, score.score, 3);
    }

    [Fact]
    public void LifeBlockHitsLowerTheMultiplierAndOtherHitsDoNot()
    {
        var score = Game.scoreManager;
        Play("press Start");
        Park();
        Play("click 1 1");
        HitFromBelow(1, 1);
        // Hitting the placed block leaves the multiplier at 3. The hit at (-3,4) lowers it to 0.5
        // + 2.5 × 2/3 ≈ 2.17.
        Assert.Equal(3, score.multiplier);
        HitFromBelow(-3, 4);
        Assert.Equal(Mathf.Lerp(0.5f, 3, 2 / 3f), score.multiplier);
    }

    [Fact]
    public void MenuMusicPlaysAtLoadAndGameMusicAtStart()
    {
        Assert.Contains("sound: mainMenuLoop\n", Output);
        Assert.Contains("sound: mainMenuLoopOver", Output);
        // The menu starts both menu loops and none of the game's background loops.
        Assert.DoesNotMatch("backgroundLoop", Output);
        Play("press Start");
        Assert.Matches("sound: backgroundLoop[01]", Output);
    }

    [Fact]
    public void MusicBandFollowsTheDifficulty()
    {
        Park();
        Play("wait 45.1");
        Assert.Equal(4, GameDifficultyManager.instance.currentDifficulty);
        // Each band switch starts a new loop. Reaching difficulty 4 moves play from the [01] band
        // to the [23] band, which gives exactly two starts.
        var loops = Output.Split('\n').Where(line => line.StartsWith("sound: backgroundLoop")).ToList();
        Assert.Matches("backgroundLoop[01]", loops[0]);
        Assert.Matches("backgroundLoop[23]", loops.Last());
        Assert.Equal(2, loops.Count);
    }

    [Fact]
    public void CheatKeysBreakTheLifeBlocksOnlyInCheatMode()
    {
        // Without cheat mode, L leaves all three life blocks. BackQuote turns cheat mode on, and
        // then L clears them and ends the game.
        Play("press Start", "key L");
        Assert.Equal(3, Blocks.Count(b => b.isLifeBlock));
        Play("key BackQuote", "key L");
        Assert.False(Game.blockArea.LifeBlocksExist);
        Assert.True(Game.isGameOver);
    }

    [Fact]
    public void NewBallLaunchesAboveThePaddleAndBecomesTheCurrentBall()
    {
        Play("press Start");
        var first = Game.CurrentBall;
        Park();
        Game.NewBall();
        var ball = Game.CurrentBall;
        Assert.NotSame(first, ball);
        Assert.Equal("Ball(Clone)", ball.name);
        // The new ball appears a fixed 0.25 + 0.15 above the paddle.
        Assert.Equal(Game.Paddle.transform.position.y + 0.25f + 0.15f, ball.transform.position.y, 4);
        Play("wait 0.02");
        Assert.Equal(first.minSpeed, ball.minSpeed);
        // After one step it moves upward at the first ball's minSpeed.
        Assert.Equal(first.minSpeed, BallBody.velocity.magnitude, 3);
        Assert.True(BallBody.velocity.y > 0);
        // Throwing it at the right wall shows that the new ball collides like the first.
        Throw(4, 0, 3, 0);
        Play("wait 0.5");
        Assert.Contains("sound: hitWall", Output);
    }
}
