/*
 * Bobs the object vertically: each frame moves y by -sin(sinTime) times deltaTime times
 * curveHeight, an oscillation of amplitude curveHeight divided by curveSpeed.
 */
using UnityEngine;

public class SinMovement : MonoBehaviour 
{
	private float sinTime;
	public float curveHeight = 2.0f;
	public float curveSpeed = 1.0f;

	// Update is called once per frame
	void Update () 
	{
		sinTime += Time.deltaTime * curveSpeed;
		transform.position = new Vector3(transform.position.x, transform.position.y - Mathf.Sin(sinTime)  * Time.deltaTime * curveHeight, transform.position.z);
	}
}
