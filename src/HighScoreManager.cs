/*
 * Stores up to ten high scores as JSON in PlayerPrefs under one key. It reads them back, inserts
 * new scores in descending order, and works out the rank a score would reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class HighScore
{
    public string name;
    public int score;
}

[Serializable]
public class HighScores
{
    [SerializeField]
    public List<HighScore> highscores;
}

public class HighscoreManager : MonoBehaviour
{
    public static HighscoreManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Accepted when fewer than ten are stored or the score beats at least one entry. A score equal
    /// to the lowest of a full list is rejected.
    /// </summary>
    public void AddScore(string name, int score)
    {
        var scores = GetScores();
        if (scores.Count <= 9 || !scores.All(s => s.score >= score))
        {
            if (scores.Count == 10)
            {
                // The list is sorted highest first, so index 9 is the lowest.
                scores.RemoveAt(9);
            }

            scores.Add(new HighScore() { name = name, score = score });
            scores = scores.OrderByDescending(s => s.score).ToList();

            HighScores hs = new HighScores();
            hs.highscores = scores;

            PlayerPrefs.SetString("highscores", JsonUtility.ToJson(hs));
        }
    }

    /// <summary>
    /// Rank is the first entry strictly below the score. Example: [500,300,100] and 350 gives index
    /// 1, rank 2.
    /// </summary>
    public int? RankAttained(float score)
    {
        var scores = GetScores();
        int position = scores.FindIndex(p => p.score < score);

        if (position == -1)
        {
            // No lower entry means placing last, at Count+1; a full list gives 11.
            position = scores.Count + 1;
        }
        else
        {
            return position + 1;
        }

        if (position == 11)
        {
            return null;
        }
        else
        {
            return position;
        }
    }

    public void WipeScores()
    {
        // An empty string is the same as no data, so GetScores returns an empty list.
        PlayerPrefs.SetString("highscores", "");
    }

    /// <summary>
    /// Each call deserialises a fresh list, so callers may change it without touching storage.
    /// </summary>
    public List<HighScore> GetScores()
    {

        var jsonString = PlayerPrefs.GetString("highscores", "");

        if (string.IsNullOrEmpty(jsonString))
        {
            return new List<HighScore>();
        }

        return JsonUtility.FromJson<HighScores>(jsonString).highscores;
    }
}
