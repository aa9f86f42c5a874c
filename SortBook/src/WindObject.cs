/*
 * Sets per-renderer _From and _WindSpeed shader values on the sprite through a
 * MaterialPropertyBlock, so each object can have its own wind settings.
 */
using UnityEngine;


[RequireComponent(typeof(SpriteRenderer))]
public class WindObject : MonoBehaviour
{
    public float From = 0.5f;
    public float Speed = 2f;
    Material material;
    void Start()
    {
        material = GetComponent<SpriteRenderer>().sharedMaterial;
        var renderer = GetComponent<SpriteRenderer>();
        MaterialPropertyBlock block = new ();
        // Reading the current block first keeps any other per-renderer values that are already
        // set.
        renderer.GetPropertyBlock(block);
        block.SetFloat("_From", From);
        block.SetFloat("_WindSpeed", Speed);
        renderer.SetPropertyBlock(block);
    }

    void Update()
    {
    }
}
