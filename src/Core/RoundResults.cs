using System.Collections.Generic;

namespace DominoStars.Core
{
    /// <summary>
    /// Contains the results of one round of play.
    /// </summary>
    public class RoundResults
    {
        /// <summary>
        /// Winner of the game.
        /// </summary>
        public Winner GameWinner { get; set; }

        /// <summary>
        /// Number of coins earned as a result of this round of play. Always there.
        /// </summary>
        public int CoinsEarned { get; set; }

        /// <summary>
        /// The number of the most recently completed round.
        /// </summary>
        public int CurrentRound { get; set; }

        /// <summary>
        /// Winner of the round.
        /// </summary>
        public Winner RoundWinner { get; set; }

        /// <summary>
        /// Score for the player prior to this round.
        /// Always there.
        /// </summary>
        public int PreviousPlayerScore { get; set; }
        
        /// <summary>
        /// Score for the opponent prior to this round.
        /// Always there.
        /// </summary>
        public int PreviousOpponentScore { get; set; }
        
        /// <summary>
        /// Score for the player after the round.
        /// Always there.
        /// </summary>
        public int CurrentPlayerScore { get; set; }
        
        /// <summary>
        /// Score for the opponent after the round.
        /// Always there.
        /// </summary>
        public int CurrentOpponentScore { get; set; }

        /// <summary>
        /// List of dominoes that the player had, when the round was complete.
        /// </summary>
        public List<DominoTile> PlayerTiles { get; set; }
        
        /// <summary>
        /// List of dominoes that the opponent had, when the round was complete.
        /// </summary>
        public List<DominoTile> OpponentTiles { get; set; }
    }
}
