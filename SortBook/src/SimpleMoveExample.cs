/*
 * Moves the object toward a random target each frame, and once it is within 0.1 units picks a new
 * target clamped to a box around its start position.
 */
using UnityEngine;

public class SimpleMoveExample : MonoBehaviour {

	public Vector3 BoundingVolume = new Vector3( 3, 1, 3 );
	public float Speed = 10;

	Vector3 m_previous, m_target;
	Vector3 m_originalPosition;
	// Use this for initialization
	void Start () 
	{
		m_originalPosition = transform.position;
		m_previous = transform.position;
		m_target = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each frame covers the fraction Time.deltaTime * Speed of the remaining way (about 0.17
		// at 60 fps with Speed 10), so motion slows near the target; Slerp clamps a fraction of 1
		// or more to landing on it.
		transform.position = Vector3.Slerp( m_previous, m_target, Time.deltaTime * Speed );
		m_previous = transform.position;
		
		if (Vector3.Distance( m_target, transform.position ) < 0.1f)
		{
			m_target = transform.position + Random.onUnitSphere * Random.Range( 0.7f, 4.0f);
			// With the default BoundingVolume, x and z stay within 3 of the start and y within 1.
			m_target.Set( Mathf.Clamp( m_target.x, m_originalPosition.x - BoundingVolume.x, m_originalPosition.x + BoundingVolume.x ),
			            Mathf.Clamp( m_target.y, m_originalPosition.y - BoundingVolume.y, m_originalPosition.y + BoundingVolume.y ),
			            Mathf.Clamp( m_target.z, m_originalPosition.z - BoundingVolume.z, m_originalPosition.z + BoundingVolume.z ) );
		}
	}
}
