/*
 * Whether UIManager.Switch shows or hides a layer.
 */
namespace QuadaTix.Framework
{
    public enum UIAction
    {
        Show, Hide
    }
}
