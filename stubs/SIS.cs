// Stand-in for Simple IAP System's DBManager, written from the game's calls: the player's funds
// per currency, kept in PlayerPrefs.
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        public static int GetFunds(string currency) { return PlayerPrefs.GetInt("funds_" + currency); }
        public static void SetFunds(string currency, int value) { PlayerPrefs.SetInt("funds_" + currency, value); }
    }
}
