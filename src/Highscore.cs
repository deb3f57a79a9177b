/*
 * Serializable wrapper around a name-to-score dictionary; HighScores gives a read-only view over
 * the stored dictionary, which is kept rather than copied.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[Serializable]
public class Highscore
{
    private Dictionary<string, float> highScores;

    public ReadOnlyDictionary<string, float> HighScores => new ReadOnlyDictionary<string, float>(highScores);

    public Highscore(Dictionary<string, float> highScores)
    {
        this.highScores = highScores;
    }
}
