/*
 * Contract for objects that hold a render camera and can set it, either by default or with an
 * explicit camera.
 */
using UnityEngine;

public interface IUseCamera
{
	Camera RenderCamera
	{
		get; set;
	}
	
	void SetCamera();
	
	void SetCamera(Camera c);
}
