/*
 * Whether play is in the menu or a running game.
 */
namespace QuadaTix.Framework
{
    public enum GameplayStatus
    {
        Menu, Game
    }
}
