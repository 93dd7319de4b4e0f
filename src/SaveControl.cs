using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the high-score list, highest first, in PlayerPrefs.
/// </summary>
public class SaveControl : MonoBehaviour
{
    public static SaveControl instance;
    public int numHighScores;
    public List<int> listScores;

    /// <summary>
    /// Reads numHighScores scores; GetInt gives 0 where none is saved.
    /// </summary>
    void Awake()
    {
        instance = this;

        listScores = new List<int>();
        for (int i = 0; i < numHighScores; i++)
        {
            listScores.Add(PlayerPrefs.GetInt("highScore" + i));
        }
    }//enda awake

    /// <summary>
    /// Puts the score at its rank and drops the last, so a score below the last is not kept.
    /// </summary>
    public void SetHighScore(int score)
    {
        int rank = 0;
        while (rank < listScores.Count && listScores[rank] >= score)
        {
            rank++;
        }

        listScores.Insert(rank, score);
        listScores.RemoveAt(listScores.Count - 1);
    }//enda sethighscore

    public void SaveListToPlayerPrefs()
    {
        for (int i = 0; i < listScores.Count; i++)
        {
            PlayerPrefs.SetInt("highScore" + i, listScores[i]);
        }
    }//enda savelisttoplayerprefs
}//enda classe
