using UnityEngine;

/// <summary>
/// Unity still calls these empty methods every frame.
/// </summary>
public class Vector3D : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
