/*
 * Stationary explosion projectile. Start fixes damage at 5, zeroes both speeds and installs an
 * empty update. Activate places the explosion, scales it uniformly, sets its color and starts the
 * inherited lifespan timer.
 */
using UnityEngine;

public class XernokProjExplode : Player_Projectile {
	// Use this for initialization
	void Start () {
		damage = 5;
		hSpeed = 0;
		vSpeed = 0;

		projUpdate = XernokProjExplodeUpdate;
	
	}
	
	private void XernokProjExplodeUpdate(float inTime = -1) {

	}

	public void Activate(Vector3 startpos, ColorID c, float explosionScale) {

		isCollision = false;

		transform.localScale = new Vector3(explosionScale, explosionScale, explosionScale);
				
		transform.position = startpos;
		SetColor(c);
		StartCoroutine("destroy");
	
	
	}
}
