using UnityEngine;
using System.Collections;

/* Deletes itself after 2 seconds or so. */
public class RespawnParticleBehavior : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		StartCoroutine("Destroy");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	IEnumerator Destroy()
	{
		yield return new WaitForSeconds(2);
		// Resolves to Object.Destroy on this GameObject, not to this coroutine.
		Destroy(gameObject);
	}
}
