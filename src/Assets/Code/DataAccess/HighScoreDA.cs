/*
 * Stores one high score per game type in PlayerPrefs under a key built from the type, so "Stadium"
 * gives "HighScore_Stadium". A read gives 0 when nothing is stored, and each write or reset is
 * saved immediately.
 */
using UnityEngine;

namespace Assets.Code.DataAccess
{
    public class HighScoreDA
    {
        #region Constants

        private const string HIGH_SCORE_KEY_FORMAT = "HighScore_{0}";

        #endregion

        #region Methods(Public)

        public int GetHighScore(string gameType)
        {
            return PlayerPrefs.GetInt(string.Format(HIGH_SCORE_KEY_FORMAT, gameType), 0);
        }

        public void SetHighScore(string gameType, int score)
        {
            PlayerPrefs.SetInt(string.Format(HIGH_SCORE_KEY_FORMAT, gameType), score);
            PlayerPrefs.Save();
        }

        public void ResetHighScore(string gameType)
        {
            PlayerPrefs.DeleteKey(string.Format(HIGH_SCORE_KEY_FORMAT, gameType));
            PlayerPrefs.Save();
        }

        #endregion
    }
}
