/*
 * Writes the slider's current value into the Text on this GameObject as "Sensitive:value". It
 * changes only when Show is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSensitive : MonoBehaviour
{
    [SerializeField] Slider slider;
    Text label;
    void Awake()
    {
        // Requires a Text on the same GameObject.
        label = GetComponent<Text>();
    }
    public void Show()
    {
        label.text = string.Format("Sensitive:{0}", slider.value);
    }
    
}
