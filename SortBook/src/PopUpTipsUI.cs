/*
 * Tip popup that shows a message and removes itself, because hide destroys the whole GameObject
 * rather than deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpTipsUI : MonoBehaviour
{
    [SerializeField]
    private GameObject text;
    [SerializeField]
    private Text content;

    internal void setMessage(string message)
    {
        content.text = message;
    }

    public void hide()
    {
        Destroy(this.gameObject);
    }
}
