using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from no stored scores and a freshly loaded scene, and plays it by the example's commands.</summary>
public abstract class SceneTests
{
    readonly StringWriter output = new StringWriter();

    protected SceneTests()
    {
        Console.SetOut(output);
        Time.timeScale = 1;
        PlayerPrefs.SetString("highscores", "");
        GameScene.Load();
    }

    protected string Output => output.ToString().Replace("\r", "");
    protected static GameState Game => GameState.instance;
    protected static Rigidbody2D BallBody => Game.CurrentBall.GetComponent<Rigidbody2D>();
    protected static List<Block> Blocks => Game.blockArea.blocks;
    protected static Block BlockAt(int x, int y) => Blocks.SingleOrDefault(b => b.position.x == x && b.position.y == y);

    protected static void Play(params string[] commands)
    {
        foreach (var command in commands)
        {
            Commands.Run(command);
        }
    }

    /// <summary>Sets the ball at a point with a velocity.</summary>
    protected static void Throw(float x, float y, float vx, float vy)
    {
        Game.CurrentBall.transform.position = new Vector3(x, y);
        BallBody.velocity = new Vector2(vx, vy);
    }

    /// <summary>Stops the ball in a corner below the build area, out of the way.</summary>
    protected static void Park() => Throw(-4, -4, 0, 0);

    /// <summary>Sends the ball up into the block at (x, y) and lets it bounce off.</summary>
    protected static void HitFromBelow(float x, float y)
    {
        Throw(x, y - 1.2f, 0, 3);
        Play("wait 0.3");
        Park();
    }

    protected static void BreakLifeBlocks()
    {
        foreach (var life in Blocks.Where(b => b.isLifeBlock).ToList())
        {
            for (var hit = 0; hit < life.startLife; hit++)
            {
                HitFromBelow(life.position.x, life.position.y);
            }
        }
        Play("wait 0.1");
    }
}
