/*
 * Removes newline characters from the attached TextMeshPro text once, at start.
 */
using TMPro;
using UnityEngine;

public class RemoveEscape : MonoBehaviour
{
    TextMeshPro textMesh;
    void Awake()
    {
        textMesh = GetComponent<TextMeshPro>();
    }
    void Start()
    {
        remove(textMesh);
    }

    void Update()
    {
    }

    void remove(TextMeshPro _t)
    {
        // Only "\n" is removed; a "\r" stays in the text.
        _t.text = _t.text.Replace("\n", "");
    }
}
