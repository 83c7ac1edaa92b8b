/*
 * Static event hub whose On methods raise each event with a null sender and do nothing when no
 * handler is subscribed. Static events hold their subscribers until they unsubscribe, as
 * GameMaster does in OnDisable.
 */
using System;

namespace DominoStars.Events
{
    public static class GameEvents
    {
        public static event EventHandler<int> DominoPackSwitched;
        public static event EventHandler<bool> NewTurnStarted;
        public static event EventHandler ContinueTutorialRequested;

        public static void OnContinueTutorialRequested()
        {
            ContinueTutorialRequested?.Invoke(null, EventArgs.Empty);
        }

        public static void OnNewTurnStarted(bool isPlayerTurn)
        {
            NewTurnStarted?.Invoke(null, isPlayerTurn);
        }

        static void OnDominoPackSwitched(int packId)
        {
            DominoPackSwitched?.Invoke(null, packId);
        }        
    }
}
