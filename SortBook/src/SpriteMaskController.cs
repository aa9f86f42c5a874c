/*
 * On enable, reads the inner UV rectangle of this object's sprite and writes it to the sprite's
 * shared material as _CustomUVS.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteMaskController : MonoBehaviour {

	private SpriteRenderer m_spriteRenderer = null;
    private Vector4 m_uvs = new Vector4();

	void OnEnable()
	{
		m_spriteRenderer = GetComponent<SpriteRenderer>();
        m_uvs = UnityEngine.Sprites.DataUtility.GetInnerUV( m_spriteRenderer.sprite );
        //Pass new UV coordinates to the sprites shared material.
        m_spriteRenderer.sharedMaterial.SetVector( "_CustomUVS", m_uvs );
	}
}
