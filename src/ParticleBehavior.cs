/*
 * Pooled effect that places itself, then deactivates its own GameObject once its lifetime has
 * passed; subclasses extend RecycleEffect to return themselves to a pool.
 */
using UnityEngine;
using System.Collections;

public class ParticleBehavior : MonoBehaviour 
{
	private int m_objectId;
	private float m_lifetime;
	public Node m_node;

	public virtual void Activate( float inHeight, float inAngle, ColorID inColor, float inLifetime )
	{
		// Set before starting the coroutine, because the coroutine reads m_lifetime as soon as it
		// starts.
		m_lifetime = inLifetime;
		StartCoroutine( timeOutUpdate() );
		transform.position = Math.anglePosition( inAngle, inHeight );
	}

	public void ActivateXYZ( float inX, float inY, float inZ, ColorID inColor, float inLifetime )
	{
		m_lifetime = inLifetime;
		StartCoroutine( timeOutUpdate() );
		transform.position = new Vector3( inX, inY, inZ );
	}

	public IEnumerator timeOutUpdate()
	{
		yield return new WaitForSeconds( m_lifetime );
		RecycleEffect();
	}

	public void SetObjectId( int inId )
	{
		m_objectId = inId;
	}

	public int GetObjectId()
	{
		return m_objectId;
	}

	public virtual void RecycleEffect()
	{
		gameObject.SetActive( false );
	}
}
