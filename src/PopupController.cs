/*
 * Shows a message in a UI text and destroys its own GameObject when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    [SerializeField]
    private Text Content;

    public void Init(string content)
    {
        Content.text = content;
    }

    public void ClosePopup()
    {
        Destroy(gameObject);
    }
}
