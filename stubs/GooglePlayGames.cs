// Stand-in for the Google Play Games plugin, written from the game's calls: there is no sign-in
// service here, so connect() always succeeds, and leaderboards are kept in memory and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SA_Singleton<T> where T : MonoBehaviour, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (!instance) instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }

    public static bool IsDestroyed { get { return instance != null && !instance; } }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnectionResult { }

public class GooglePlayConnection : MonoBehaviour
{
    public static GPConnectionState state;
    public static event Action ActionPlayerConnected = delegate { };
    public static event Action ActionPlayerDisconnected = delegate { };
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

    /// <summary>
    /// Here connect raises the result event and then the connected event before it returns, with no
    /// sign-in; the real plugin reports them later, once Google Play Games answers.
    /// </summary>
    public void connect()
    {
        state = GPConnectionState.STATE_CONNECTED;
        ActionConnectionResultReceived(new GooglePlayConnectionResult());
        ActionPlayerConnected();
    }

    public void disconnect()
    {
        state = GPConnectionState.STATE_DISCONNECTED;
        ActionPlayerDisconnected();
    }

    // The connection ends with its object.
    void OnDestroy() { state = GPConnectionState.STATE_DISCONNECTED; }
}

public class GooglePlayManager : MonoBehaviour
{
    Dictionary<string, int> best = new Dictionary<string, int>();

    public void SubmitScoreById(string leaderboardId, int score)
    {
        int old;
        if (!best.TryGetValue(leaderboardId, out old) || score > old) best[leaderboardId] = score;
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        int score;
        Debug.Log("Leaderboard " + leaderboardId + ": " + (best.TryGetValue(leaderboardId, out score) ? score.ToString() : "no scores"));
    }
}
