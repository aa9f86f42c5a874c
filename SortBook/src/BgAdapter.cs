/*
 * Scales the background once at start so it fills the screen at any aspect, measured against a
 * 1080 by 1920 design.
 */
using UnityEngine;

public class BGAdapter : MonoBehaviour
{
    void Start()
    {
        var curRadio = Camera.main.aspect;
        var designRadio = 1080f / 1920;
        var ratio = curRadio / designRadio;
        // Both branches enlarge the background: aspect 0.75 gives a ratio and scale of 1.33, while
        // aspect 0.46 gives a ratio of 0.82 and a scale of 1.22.
        if ( curRadio > designRadio )
        {
            transform.localScale = Vector2.one * ratio;
        }
        else
        {
            transform.localScale = Vector2.one / ratio;
        }
    }
}
