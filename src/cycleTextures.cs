/*
 * Cycles a material's main texture through textures every delay seconds, using either the
 * renderer's material or texSwapMaterial.
 */
using UnityEngine;

public class cycleTextures : MonoBehaviour 
{
	public Texture2D[] textures;
	public MeshRenderer meshRender;
	public Material texSwapMaterial;
	private int textureCounter;
	private int textureLength;
	public float delay = 1.0f;
	public bool fromMeshRender = true;
	private Material mainMat;

	// Use this for initialization
	void Start () 
	{
		if (fromMeshRender)
		{
			mainMat = meshRender.material;
		}
		else
		{
			mainMat = texSwapMaterial;
		}


		textureLength = textures.Length;
		InvokeRepeating("CycleTextures", delay, delay);
	}

	void CycleTextures()
	{
		// The counter starts at 0, so with three textures the first call shows index 1, then 2, 0,
		// 1.
		textureCounter = (textureCounter += 1) % textureLength;	 
		mainMat.mainTexture = textures[textureCounter];
	}
}
