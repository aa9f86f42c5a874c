/*
 * Makes the orthographic camera tall enough that the design width always fits on screen. The size
 * is only ever increased from the camera's own value.
 */
using UnityEngine;

public class ScreenAdapter : MonoBehaviour
{
    public float designWidth = 10.8f;
    public float designHeight = 19.2f;
    float orthographicSize = 9.6f;
    private void Awake()
    {
        orthographicSize = GetComponent<Camera>().orthographicSize;
        float aspect = Camera.main.aspect;

        var width = orthographicSize * 2 * aspect;
        if(width < designWidth)
        {
            // With aspect 0.5 and size 9.6 the width is 9.6, which is below 10.8, so the size
            // becomes 10.8 / 1 = 10.8.
            orthographicSize = designWidth / (2 * aspect);
        }

        GetComponent<Camera>().orthographicSize = orthographicSize;
        
    }
}
