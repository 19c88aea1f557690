/*
 * Init sets the status to Menu, raising the change event only if a game was running.
 */
namespace QuadaTix.Framework
{
    public class MatchManager
    {
        public void Init()
        {
            Singleton<Events>.Instance.GameplayStatus = GameplayStatus.Menu;
        }
    }
}
