using UnityEngine;

namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// Signs the player in to the platform's games service (achievements and leaderboard).
    /// </summary>
    public class PlayGamesConnector : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void Initialize()
        {
            Social.localUser.Authenticate(success => Debug.Log($"[PlayGames] signed in: {success}"));
        }
    }
}
