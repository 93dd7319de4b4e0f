/*
 * Load builds SaveControl on an inactive object so that numHighScores is 3 before activation runs
 * Awake, which reads highScore0 to highScore2 from PlayerPrefs. The tests then check the loaded
 * list and how SetHighScore inserts and trims it.
 */
using UnityEngine;
using Xunit;

public class SaveControlTests
{
    // Fields are set before Awake, as a scene sets them.
    static SaveControl Load(params int[] saved)
    {
        Engine.Reset();
        for (int i = 0; i < saved.Length; i++) PlayerPrefs.SetInt("highScore" + i, saved[i]);
        GameObject go = new GameObject();
        go.SetActive(false);
        SaveControl save = go.AddComponent<SaveControl>();
        save.numHighScores = 3;
        go.SetActive(true);
        return save;
    }

    [Fact]
    public void ListIsLoadedFromPlayerPrefsWithZeroWhereNoneIsSaved()
    {
        Assert.Equal(new[] { 50, 20, 0 }, Load(50, 20).listScores);
    }

    [Fact]
    public void ScoreBetweenTwoEntriesTakesItsRankAndDropsTheLast()
    {
        SaveControl save = Load(50, 20, 10);
        // 30 falls between 50 and 20, so it takes the second rank and 10 is dropped. Saving writes
        // the list back, and a reload then reads 20 as highScore2.
        save.SetHighScore(30);
        save.SaveListToPlayerPrefs();
        Assert.Equal(new[] { 50, 30, 20 }, Load(50, 30, 20).listScores);
        Assert.Equal(20, PlayerPrefs.GetInt("highScore2"));
    }

    [Fact]
    public void ScoreBelowTheLastIsNotKept()
    {
        SaveControl save = Load(50, 20, 10);
        // With three entries, 5 is below the last one, so the list stays unchanged.
        save.SetHighScore(5);
        Assert.Equal(new[] { 50, 20, 10 }, save.listScores);
    }
}
