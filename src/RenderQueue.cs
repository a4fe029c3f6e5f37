/*
 * On Awake, sets the renderer's material render queue to SetRenderQueue.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour 
{
	public MeshRenderer meshRender;	

	public int SetRenderQueue = -1; 

	private void Awake()
	{
		meshRender.material.renderQueue = SetRenderQueue; 
	}
}
