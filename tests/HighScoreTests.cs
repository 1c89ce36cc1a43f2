/*
 * Checks the high score table and the screens around it: its descending order and ten-entry cap,
 * the board on the menu with its clear button, and entering a name once a game ends. Each test
 * starts from the empty table and freshly loaded scene that SceneTests sets up, so the scores
 * added here are the only ones present.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class HighScoreTests : SceneTests
{
    [Fact]
    public void TableKeepsTheTopTenHighestFirst()
    {
        var table = HighscoreManager.instance;
        // On an empty table any score ranks first.
        Assert.Equal(1, table.RankAttained(5));
        table.AddScore("AAA", 100);
        table.AddScore("BBB", 300);
        table.AddScore("CCC", 200);
        Assert.Equal(new[] { 300, 200, 100 }, table.GetScores().Select(s => s.score));
        Assert.Equal("BBB", table.GetScores()[0].name);
        // A tie ranks below the stored score: 250 goes in after 300 as 2nd, but 200 comes 3rd,
        // behind the 200 already held.
        Assert.Equal(2, table.RankAttained(250));
        Assert.Equal(3, table.RankAttained(200));
        // Seven more scores, 10 to 70, fill the table to exactly ten entries.
        for (var score = 10; score <= 70; score += 10)
        {
            table.AddScore("DDD", score);
        }
        // With the table full, 5 is below the lowest entry and 10 only equals it, so neither
        // enters; a null rank means no place, while 11 would take 10th.
        table.AddScore("EEE", 5);
        table.AddScore("EEE", 10);
        Assert.Equal(10, table.GetScores().Count);
        Assert.DoesNotContain(table.GetScores(), s => s.name == "EEE");
        Assert.Null(table.RankAttained(10));
        Assert.Equal(10, table.RankAttained(11));
        // 400 goes to the top and pushes the lowest entry, 10, off the table.
        table.AddScore("FFF", 400);
        Assert.Equal(new[] { 400, 300, 200, 100, 70, 60, 50, 40, 30, 20 }, table.GetScores().Select(s => s.score));
        table.WipeScores();
        Assert.Empty(table.GetScores());
    }

    [Fact]
    public void MenuShowsTheBoardAndClearScoresEmptiesIt()
    {
        HighscoreManager.instance.AddScore("AAA", 100);
        HighscoreManager.instance.AddScore("BBB", 300);
        GameScene.Load();
        Play("show");
        // Positions are written as ordinals and listed highest first.
        Assert.Contains("Position: 1st\nScore: 300\nName: BBB\nPosition: 2nd\nScore: 100\nName: AAA", Output);
        Play("press Clear scores");
        Assert.Null(GameObject.Find("Row(Clone)"));
        Assert.Empty(HighscoreManager.instance.GetScores());
    }

    [Fact]
    public void NameIsEnteredUpperCasedCutToThreeLettersAndSubmitted()
    {
        // The table is empty, so the final score ranks 1st and the High Score screen must appear.
        Play("press Start");
        Park();
        BreakLifeBlocks();
        Assert.NotNull(GameObject.Find("High Score"));
        Assert.Equal("1st", GameObject.Find("Position").GetComponent<TextMeshProUGUI>().text);
        var score = GameObject.Find("Score").GetComponent<TextMeshProUGUI>().text;
        Assert.Equal(Game.scoreManager.score.ToString("0"), score);
        var ended = Game;
        // Lower-case input comes back upper-cased, and the fourth letter is dropped.
        Play("type abcd");
        Assert.Equal("ABC", GameObject.Find("Name").GetComponent<TMP_InputField>().text);
        Play("key Return");
        Assert.Equal(new[] { ("ABC", int.Parse(score)) }, HighscoreManager.instance.GetScores().Select(s => (s.name, s.score)));
        // Submitting replaces the GameState instance, so a new game has begun.
        Assert.NotSame(ended, Game);
    }

    [Fact]
    public void ReturnWithTheFieldUnfocusedAlsoSubmits()
    {
        Play("press Start");
        Park();
        BreakLifeBlocks();
        // Clicking at 0 0 moves the pointer off the name field before Return is pressed.
        Play("type x", "click 0 0", "key Return");
        Assert.Equal("X", HighscoreManager.instance.GetScores().Single().name);
    }
}
