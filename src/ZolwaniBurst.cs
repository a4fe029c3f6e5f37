/*
 * Zolwani-tagged player projectile with zero damage and an empty update, so it never moves.
 */
using UnityEngine;

public class ZolwaniBurst : Player_Projectile {
	

	void Awake()
	{
		this.m_ID = PlayerID.ZOLWANI;
		damage = 0;
		projUpdate=ZolwaniBurstUpdate;
	}

	private void ZolwaniBurstUpdate(float inTime = -1) {
	
	}

	void OnTriggerEnter(Collider other){
	
		Debug.Log("yo");


	}
}
