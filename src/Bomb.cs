using UnityEngine;

//-----------------------------------------------------
// This script will handle the plane and rotation
// for each bomb a clock spawns.
//-----------------------------------------------------

public class Bomb : MonoBehaviour {

	//plane in which the bomb is set
	public int plane;

	/// <summary>
	/// Turns 5 degrees every frame, not per second, so the spin follows frame rate.
	/// </summary>
	void Update()
	{
		//rotate in place
		transform.Rotate(new Vector3(0, 5,0));
	}


	public void SetPlane(int id)
	{
		plane = id;
	}

	public int GetPlane()
	{
		return plane;
	}
}
