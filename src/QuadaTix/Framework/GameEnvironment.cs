/*
 * Which of UIManager's two environment objects is active.
 */
namespace QuadaTix.Framework
{
    public enum GameEnvironment
    {
        Default, Ingame
    }
}
