/*
 * Builds the high-score board from stored scores when it starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighScoreBoardManager : MonoBehaviour
{
    public GameObject boardContainer;
    public HighScoreBoardEntry boardEntryPrefab;

    public HighScoreBoardManager Instance { get; private set; }

    private List<HighScoreBoardEntry> entries = new List<HighScoreBoardEntry>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateScores();
    }

    /// <summary>
    /// Destroys the previous rows, then adds one per stored score in stored order, which AddScore
    /// keeps highest first. Rank is index plus one.
    /// </summary>
    public void UpdateScores()
    {
        var scores = HighscoreManager.instance.GetScores();
        entries.ForEach(e => Destroy(e.gameObject));
        entries.Clear();

        for (var i = 0; i < scores.Count; ++i)
        {
            var score = scores[i];
            var entry = Instantiate(boardEntryPrefab, boardContainer.transform);
            entry.Set(i + 1, score.score, score.name);
            entries.Add(entry);
        }
    }
}
