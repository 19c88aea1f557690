// Stand-in for the Unity UI Extensions (UnityEngine.UI.Extensions): the infinite scroll only needs Init.
namespace UnityEngine.UI.Extensions
{
    public class UI_InfiniteScroll : MonoBehaviour { public void Init() { } }
}
