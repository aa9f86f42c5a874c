/*
 * Runs each rendered camera image through a material as a full-screen pass, and turns itself off
 * in Awake when no material is assigned, so OnRenderImage is not called without one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessExample : MonoBehaviour {

	public Material PostProcessMat = null;

	/// <summary>
	/// On awake we disable the component when no material is set.
	/// </summary>
	void Awake () 
	{
		if(PostProcessMat == null)
		{
			enabled = false;
			return;
		}
		PostProcessMat.mainTexture = PostProcessMat.mainTexture;
	}
	
	/// <summary>
	/// We handle the post processing through using OnRenderImage, where any post-process filtering is applied using the specified Material.
	/// </summary>
	/// <param name="src">The rendered image.</param>
	/// <param name="dest">The result.</param>
	void OnRenderImage( RenderTexture src, RenderTexture dest  )
	{
		Graphics.Blit( src, dest, PostProcessMat );
	}
}
