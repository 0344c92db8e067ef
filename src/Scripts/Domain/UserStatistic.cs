using System;

namespace Assets.Scripts.Domain
{
    /// <summary>
    /// Lifetime totals, rating and win streaks for one player.
    /// </summary>
    [Serializable]
    public class UserStatistic
    {
        public string Id { get; set; }
		/// <summary>
		/// All intelligence player ever earned
		/// </summary>
        public int IntelligenceTotal { get; set; }

		/// <summary>
		/// Player rating
		/// </summary>
        public int Rating { get; set; }
        /// <summary>
        /// Position: index in the Ratings Table
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// sum of all games won
        /// </summary>
        public int TotalWins { get; set; }
        /// <summary>
        /// max times the User won consecutively.
        /// </summary>
        public int WinInARow { get; set; }
        /// <summary>
        /// current number of consecutive wins
        /// </summary>
        public int WinInARowCurrent { get; set; }
        /// <summary>
        /// Sum of all Coins the player ever won
        /// </summary>
        public int SoftTotalWin { get; set; }
        /// <summary>
        /// The number of words of 7 characters used by the account
        /// </summary>
        public int TotalWordsOf7Chars { get; set; }
    }
}
