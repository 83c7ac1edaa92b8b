using System.Collections.Generic;
using DominoStars.Core;

namespace DominoStars.Save
{
    /// <summary>
    /// Save game class for data serialization between scenes.
    /// </summary>
    [System.Serializable]
    public class SaveGame
    {
        // Amount of Coins.
        public int coins;
        // List of unlocked dominoes pack ids.
        public List<int> unlockedPackIds;
        // Last used dominoes pack id.
        public int lastUsedPackId;
        // Save for block mode.
        public GameState blockGameState;
        // Save for draw mode.
        public GameState drawGameState;

        /// <summary>
        /// A fresh save has no coins, pack 1 unlocked and selected, and empty states for both
        /// modes, so neither state is null.
        /// </summary>
        public SaveGame()
        {
            coins = 0;
            unlockedPackIds = new List<int>() {1};
            // Must be one of unlockedPackIds, which is why it matches the pack unlocked above.
            lastUsedPackId = 1;
            blockGameState = new GameState();
            drawGameState = new GameState();
        }
    }
}
