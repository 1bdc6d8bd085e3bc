using UnityEngine;

public interface ISpriteMesh
{
	SpriteRoot sprite
	{
		get; set;
	}
	
	Texture texture
	{
		get;
	}
	
	Material material
	{
		get;
	}
	
	Vector3[] vertices
	{
		get;
	}
	
	Vector2[] uvs
	{
		get;
	}
	
	Vector2[] uvs2
	{
		get;
	}
	
	bool UseUV2
	{
		get; set;
	}
	
	/// <summary>
	/// Prepare for rendering.
	/// </summary> 
	void Init();
	
	/// <summary>
	/// Update the vertices.
	/// </summary>
	void UpdateVerts();
	
	/// <summary>
	/// Update the UV coordinates. This can be required when animating sprite-sheet based textures
	/// and has the side affect of potentially changing the material used by this object.
	/// </summary>
	void UpdateUVs();
	
	/// <summary>
	/// Update the colors. Sometimes, color operations are very efficient in the rendering pipeline (Especially
	/// when a color is simply scaling the intensity of a vertex. In this case, the pipeline will calculate values
	/// based on colors, so don't over analyze this function.
	/// </summary>
	/// <param name="color">Color.</param>
	void UpdateColors(Color color);
	
	/// <summary>
	/// Hide the sprite, but don't deactivate the GameObject holding it.
	/// </summary>
	/// <param name="tf">If set to <c>true</c> tf.</param>
	void Hide(bool tf);
	/// <summary>
	/// Reports the Hide state; the GameObject may still be active while this is true.
	/// </summary>
	bool IsHidden();
}
