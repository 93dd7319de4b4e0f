/*
 * Connects to Google Play Games through GooglePlayConnection and shows the score leaderboard on
 * request. Awake subscribes to connection events, and OnDestroy unsubscribes only while the
 * connection singleton still exists.
 */
using UnityEngine;

public class MyGPGS : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;


        // If already connected, the connected handler runs at once.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
        }


    }//enda awake

    void Start()
    {
        ConnectToService();
        
    }//fim start

    public void showLeaderBoard()
    {
        SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById("YOUR_SCORE_LEADERBOARD_ID");
    }//enda show leaderboard

    private void OnDestroy()
    {
        if (!SA_Singleton<GooglePlayConnection>.IsDestroyed)
        {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        }
    }

    void OnPlayerDisconnected()
    {

    }//fim event

    void OnPlayerConnected()
    {

    }//fim event


    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
    }

    /// <summary>
    /// Toggles the connection: when already connected it disconnects instead.
    /// </summary>
    void ConnectToService()
    {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            SA_Singleton<GooglePlayConnection>.Instance.disconnect();
        }
        else
        {
            SA_Singleton<GooglePlayConnection>.Instance.connect();
        }



    }//emda connettoserv

    
}//enda classe
