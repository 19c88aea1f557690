/*
 * Holds the current GameplayStatus and raises OnGameplayStatusChange with the old and new values
 * when it changes.
 */
namespace QuadaTix.Framework
{
    public class Events
    {
        public delegate void GameplayStatusChange(GameplayStatus oldStatus, GameplayStatus newStatus);

        public event GameplayStatusChange OnGameplayStatusChange;

        GameplayStatus gameplayStatus;

        public GameplayStatus GameplayStatus
        {
            get => gameplayStatus;
            set
            {
                // Setting the same status again raises nothing, so handlers run only on real
                // changes.
                if (value == gameplayStatus)
                    return;
                GameplayStatus oldStatus = gameplayStatus;
                gameplayStatus = value;
                OnGameplayStatusChange?.Invoke(oldStatus, value);
            }
        }
    }
}
