/*
 * Lists saved best scores, not the current run's stats, as one instantiated panel per entry, or
 * shows a single placeholder panel when nothing is saved.
 */
using TMPro;
using UnityEngine;
using ZenleVia;

public class HighscoresMenuUI : MenuUI
{
    [SerializeField] private GameObject highscorePrefab;
    [SerializeField] private Transform scrollRectContent;

    public override void Initialize()
    {
        // Destroy is deferred to the end of the frame, so indexing up to childCount still visits
        // every old child.
        for (int i = 0; i < scrollRectContent.childCount; i++)
        {
            Destroy(scrollRectContent.GetChild(i).gameObject);
        }

        if (HighscoreTracker.PreviousHighscores == null || HighscoreTracker.PreviousHighscores.HighScores.Count == 0)
        {
            CreatePanel("No Highscores Achieved", "Noob.");
            return;
        }

        foreach (var (title, score) in HighscoreTracker.PreviousHighscores.HighScores)
        {
            CreatePanel(title, score.ToString());
        }
    }

    public void CreatePanel(string title, string value)
    {
        GameObject obj = Instantiate(highscorePrefab, scrollRectContent);

        Transform t = obj.transform;

        // The panel prefab must contain children named Title and Score that carry TMP_Text
        // components.
        t.Find("Title").GetComponent<TMP_Text>().text = title;
        t.Find("Score").GetComponent<TMP_Text>().text = value; 
    }
}
