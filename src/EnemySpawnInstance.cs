/*
 * Component that holds one assignable particle GameObject for each enemy spawn instance.
 */
using UnityEngine;

public class EnemySpawnInstance : MonoBehaviour {

	public GameObject m_particleObject;

}
