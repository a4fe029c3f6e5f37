/*
 * Bobs the object vertically and spins it about its local y axis. Subtracting
 * sin·curveHeight·deltaTime each frame traces a cosine of amplitude curveHeight/curveSpeed: ±2
 * units with the defaults.
 */
using UnityEngine;

public class gemMovement : MonoBehaviour {

    float sinTime;
    public float spinSpeedMin;
    public float curveHeight =2f;
    public float curveSpeed = 1f;
    public float spinSpeedMax = 10f;
	
    void Update () {
        sinTime += Time.deltaTime * curveSpeed;

        transform.position = new Vector3(transform.position.x, transform.position.y - Mathf.Sin(sinTime) * Time.deltaTime*curveHeight, transform.position.z);

        transform.localEulerAngles += Vector3.up * spinSpeedMax * Time.deltaTime;
        
	}
}
