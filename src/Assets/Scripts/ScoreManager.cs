/*
 * Keeps the run's score and highest height, shows the score in a Text, and raises each beat event
 * at most once per instance, the first time the saved record is passed; SaveScore writes the
 * larger values back to PlayerPrefs. Initialize must run first, since it loads the records and
 * sets the player whose y position UpdateHeightReached reads.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Levels;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ScoreManager
{
    private const string HIGH_SCORE_KEY = "HIGH_SCORE";
    private const string MAX_HEIGHT_KEY = "MAX_HEIGHT";

    public Text scoreText;

    public event EventHandler<EventArgs<int>> OnBeatHighScore = delegate { };
    public event EventHandler<EventArgs<int>> OnBeatMaxHeight = delegate { };

    private GameObject player;
    private int score;
    private int heightReached;
    private int highScore;
    private int maxHeight;
    private bool highScoreBeaten;
    private bool maxHeightBeaten;

    public void Initialize(LevelManager levelManager, GameObject player)
    {
        this.player = player;
        // A missing key reads as 0, so on a fresh install any positive score beats the record.
        highScore = PlayerPrefs.GetInt(HIGH_SCORE_KEY);
        maxHeight = PlayerPrefs.GetInt(MAX_HEIGHT_KEY);
        RefreshScoreText();
    }

    public void AddScore(int points)
    {
        score += points;
        RefreshScoreText();

        if (!highScoreBeaten && score > highScore)
        {
            highScoreBeaten = true;
            OnBeatHighScore(this, new EventArgs<int>(score));
        }
    }

    public void UpdateHeightReached()
    {
        // The cast truncates toward zero, so y 12.9 counts as 12, and the running maximum never
        // falls when the player drops.
        heightReached = Math.Max(heightReached, (int)player.transform.position.y);

        if (!maxHeightBeaten && heightReached > maxHeight)
        {
            maxHeightBeaten = true;
            OnBeatMaxHeight(this, new EventArgs<int>(heightReached));
        }
    }

    public void SaveScore()
    {
        PlayerPrefs.SetInt(HIGH_SCORE_KEY, Math.Max(score, highScore));
        PlayerPrefs.SetInt(MAX_HEIGHT_KEY, Math.Max(heightReached, maxHeight));
    }

    private void RefreshScoreText()
    {
        if (scoreText != null)
        {
            scoreText.text = "Score: " + score;
        }
    }
}
