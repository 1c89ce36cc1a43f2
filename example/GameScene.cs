using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as Unity's scene file and inspector would hold it (the engine's scene
/// files are not written). Field x -5..5, y -5..5; art and sounds are blank named placeholders.
/// </summary>
public static class GameScene
{
    public const string Name = "Game";
    const int UILayer = 5, BuildAreaLayer = 8;

    public static void Load() => Engine.Load(Name, Build);

    static void Build()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var leftWall = Box(Make("Left Wall", -5.5f, 0, "wall"), 1, 12);
        var rightWall = Box(Make("Right Wall", 5.5f, 0, "wall"), 1, 12);
        Box(Make("Top Wall", 0, 5.5f, "wall"), 12, 1);
        Box(Make("Floor", 0, -5.5f, "Finish"), 12, 1);

        var paddleObject = Make("Paddle", 0, -4.5f);
        Box(paddleObject, 2, 0.25f);
        Art(paddleObject, "paddle");
        paddleObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var paddle = paddleObject.AddComponent<Paddle>();
        paddle.useMouse = false;
        paddle.leftWall = leftWall;
        paddle.rightWall = rightWall;

        var ball = MakeBall();
        var ballPrefab = MakeBall();
        ballPrefab.gameObject.isPrefab = true;

        foreach (var x in new[] { -3, 0, 3 })
        {
            var life = MakeBlock("Life", x, 4);
            life.blockType = EBlockType.LIFE;
            life.sprite.sprite = new Sprite { name = "life" };
        }
        var blockPrefab = MakeBlock("Block", 0, 0);
        blockPrefab.gameObject.isPrefab = true;

        var buildArea = Make("Build Area", 0, 0.5f);
        buildArea.layer = BuildAreaLayer;
        Box(buildArea, 9, 6).isTrigger = true;

        var preview = Make("Preview");
        Art(preview, "preview");
        var potentialBlock = preview.AddComponent<PotentialBlockDisplay>();
        potentialBlock.cross = Make("Cross", 0, 0, parent: preview);
        Art(potentialBlock.cross, "cross");

        var placer = Make("Block Placer").AddComponent<BlockPlacer>();
        placer.buildAndBlockers = 1 << 0 | 1 << BuildAreaLayer;
        placer.block = blockPrefab;
        placer.cooldown = 5;
        placer.potentialBlock = potentialBlock;

        var colouring = Make("Block Colouring").AddComponent<BlockColouring>();
        var colours = new[] { new Color(0, 0, 1), new Color(1, 0, 0), new Color(0.5f, 0, 0.5f), new Color(1, 1, 0), new Color(0, 1, 0) };
        colouring.blockColours = colours.Select((c, i) => new BlockColouring.BlockColourChoice { name = (BlockColour)i, colour = c }).ToList();
        colouring.blockAppearance = new List<Sprite> { new Sprite { name = "block1" }, new Sprite { name = "block2" } };
        colouring.damageAppearance = Enumerable.Range(1, 2)
            .Select(health => new BlockColouring.DamageAppearance { health = health, sprite = new Sprite { name = "damage" + health } }).ToList();

        var queue = Make("Queue", 6.5f, 0);
        queue.AddComponent<Animator>().events["Take"] = nameof(BlockQueueDisplayManager.UpdateDisplay);
        var display = queue.AddComponent<BlockQueueDisplayManager>();
        var items = Enumerable.Range(1, 4).Select(i => Art(Make("Next " + i, 0, 4 - i, parent: queue), null)).ToList();
        (display.item1, display.item2, display.item3, display.item4) = (items[0], items[1], items[2], items[3]);

        var sound = MakeSoundManager();

        var score = Make("Score Manager").AddComponent<ScoreManager>();
        Text(Make("SCORE", 0, 5.5f), "0");

        var difficulty = Make("Difficulty").AddComponent<GameDifficultyManager>();
        difficulty.MaxDifficulty = 9;
        difficulty.difficultyIncreaseRate = 15;
        (difficulty.minBallSpeed, difficulty.maxBallSpeed) = (3, 7);
        (difficulty.minPaddleSpeed, difficulty.maxPaddleSpeed) = (2, 5);
        difficulty.onLevelUp.AddListener(sound.OnDifficultyChange);

        var highscores = Make("Highscores").AddComponent<HighscoreManager>();

        var menu = Panel("Menu", true);
        var board = menu.AddComponent<HighScoreBoardManager>();
        board.boardContainer = Make("Board", 0, 1, parent: menu);
        board.boardEntryPrefab = MakeRowPrefab();
        var gameOver = Panel("Game Over", false);
        Text(Make("Game Over Text", parent: gameOver), "GAME OVER - press Space");
        var win = Panel("Win", false);
        Text(Make("Win Text", parent: win), "YOU WIN");
        var highscorePanel = Panel("High Score", false);
        var entry = highscorePanel.AddComponent<HighScoreUIManager>();
        entry.scoreLineElement = Make("Score Line", parent: highscorePanel);
        entry.scoreLineElement.SetActive(false);
        entry.txtPosition = Text(Make("Position", -2, 0, parent: entry.scoreLineElement), "");
        entry.txtScore = Text(Make("Score", 0, 0, parent: entry.scoreLineElement), "");
        entry.txtInput = Make("Name", 2, 0, parent: entry.scoreLineElement).AddComponent<TMP_InputField>();
        entry.txtInput.onValueChanged.AddListener(entry.NameValueChange);

        var state = Make("Game State").AddComponent<GameState>();
        state.BallPrefab = ballPrefab;
        state.CurrentBall = ball;
        state.Paddle = paddle;
        state.soundManager = sound;
        state.scoreManager = score;
        (state.gameOver, state.gameOverWithScore, state.winUI, state.startUI) = (gameOver, highscorePanel, win, menu);
        state.brokenBlockPrefab = MakeBrokenBlockPrefab();

        Make("Cheats").AddComponent<CheatManager>().cheatsAvailable = true;

        Button("Start", -2, menu).AddListener(state.StartGame);
        var clear = Button("Clear scores", 2, menu);
        clear.AddListener(highscores.WipeScores);
        clear.AddListener(board.UpdateScores);
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    static BoxCollider2D Box(GameObject target, float width, float height)
    {
        target.transform.localScale = new Vector3(width, height, 1);
        return target.AddComponent<BoxCollider2D>();
    }

    static SpriteRenderer Art(GameObject target, string sprite)
    {
        var renderer = target.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite == null ? null : new Sprite { name = sprite };
        return renderer;
    }

    static TextMeshProUGUI Text(GameObject target, string text)
    {
        var label = target.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Panel(string name, bool active)
    {
        var panel = Make(name);
        panel.layer = UILayer;
        panel.SetActive(active);
        return panel;
    }

    static UnityEngine.Events.UnityEvent Button(string name, float x, GameObject parent)
    {
        var button = Make(name, x, -3, parent: parent);
        Text(button, name);
        return button.AddComponent<Button>().onClick;
    }

    static Ball MakeBall()
    {
        var ballObject = Make("Ball", 0, -3.95f);
        Box(ballObject, 0.3f, 0.3f);
        Art(ballObject, "ball");
        ballObject.AddComponent<Rigidbody2D>();
        var ball = ballObject.AddComponent<Ball>();
        ball.minSpeed = 3;
        return ball;
    }

    static Block MakeBlock(string name, float x, float y)
    {
        var blockObject = Make(name, x, y);
        Box(blockObject, 1, 1);
        var block = blockObject.AddComponent<Block>();
        block.sprite = Art(blockObject, null);
        block.damageRenderer = Art(Make("Damage", parent: blockObject), null);
        block.position = new Vector2Int((int)x, (int)y);
        return block;
    }

    /// <summary>Four AudioSources (loop, overlay loop, one-shots, scheduled one-shots) and a clip for each field, named as it.</summary>
    static SoundManager MakeSoundManager()
    {
        var soundObject = Make("Sound Manager");
        for (var i = 0; i < 4; i++)
        {
            soundObject.AddComponent<AudioSource>();
        }
        var sound = soundObject.AddComponent<SoundManager>();
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, new AudioClip { name = field.Name, length = 2 });
        }
        sound.backgroundLoops = Enumerable.Range(0, 6).Select(i => new AudioClip { name = "backgroundLoop" + i, length = 8 }).ToList();
        return sound;
    }

    static HighScoreBoardEntry MakeRowPrefab()
    {
        var row = Make("Row");
        row.isPrefab = true;
        var entry = row.AddComponent<HighScoreBoardEntry>();
        entry.txtPosition = Text(Make("Position", -2, 0, parent: row), "");
        entry.txtScore = Text(Make("Score", 0, 0, parent: row), "");
        entry.txtName = Text(Make("Name", 2, 0, parent: row), "");
        return entry;
    }

    /// <summary>Four kinematic pieces that StagedActivation sets loose one by one; the whole goes after 1.5 s.</summary>
    static StagedActivation MakeBrokenBlockPrefab()
    {
        var broken = Make("Broken Block");
        broken.isPrefab = true;
        var staged = broken.AddComponent<StagedActivation>();
        staged.activationDelay = 0.1f;
        staged.bodies = new List<Rigidbody2D>();
        staged.sprites = new List<SpriteRenderer>();
        broken.AddComponent<DestroyAfterSeconds>().lifespan = 1.5f;
        foreach (var (x, y) in new[] { (-0.25f, 0.25f), (0.25f, 0.25f), (-0.25f, -0.25f), (0.25f, -0.25f) })
        {
            var piece = Make("Piece", x, y, parent: broken);
            piece.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            staged.sprites.Add(Art(piece, "piece"));
            var body = piece.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            staged.bodies.Add(body);
            piece.AddComponent<RotateOnCreate>().rotateZ = true;
        }
        return staged;
    }
}
