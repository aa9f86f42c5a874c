/*
 * Spawns 1000 prefab copies at random points and gives each a random color through its own
 * property block, so they all keep sharing one instanced material.
 */
using UnityEngine;

public class SimpleGPUInstancingExample : MonoBehaviour {

	public Transform Prefab;
	public Material InstancedMaterial;

	void Awake()
	{
		InstancedMaterial.enableInstancing = true;

		// Y is shifted up by lv_scale, so copies fill 0 to 8 on y and -4 to 4 on x and z.
		float lv_scale = 4f;
		for(int i = 0; i < 1000; i++)
		{
			var obj = Object.Instantiate( Prefab, new Vector3(
				              Random.Range( -lv_scale, lv_scale ), 
				              lv_scale + Random.Range( -lv_scale, lv_scale ), 
				              Random.Range( -lv_scale, lv_scale ) ), 
				Quaternion.identity );
			MaterialPropertyBlock pps = new MaterialPropertyBlock();
			Color col = new Color(
				            Random.Range(0f,1f),
				            Random.Range(0f,1f),
				            Random.Range(0f,1f) );
			pps.SetColor( "_Color", col );
			obj.GetComponent<MeshRenderer>().SetPropertyBlock(pps);
		}
	}
}
