/*
 * Earthquake disaster that, while active, repeatedly shakes this object's position for a random
 * duration and then pauses for a random interval. Stopping posts EARTHQUAKE_STOPPED but does not
 * destroy the object, so the same instance can start again.
 */
using UnityEngine;
using System.Collections;
using Prime31.MessageKit;

public class DisasterEarthquake : Disaster 
{

	[SerializeField]	public float m_shakeAmount = .02f;
	[SerializeField]	public float m_minShakeDuration = 1.5f;
	[SerializeField]	public float m_maxShakeDuration = 5.0f;
	[SerializeField]	public float m_minPauseBetweenShakes = .5f;
	[SerializeField]	public float m_maxPauseBetweenShakes = 2.5f;
	
	public override void StartEffect()
	{
		base.StartEffect();

		Debug.Log ( "Should start shake for earthquake" );
		StartCoroutine( DoEffect() );
		MessageQueue.PostMessage ( "An earthquake began..." );
	}

	public override void StopEffect ()
	{
		base.StopEffect();

		MessageKit.post ( MESSAGES.EARTHQUAKE_STOPPED );
		MessageQueue.PostMessage ( "The earthquake stopped..." );
	}
		
	IEnumerator DoEffect()
	{
		while( isActive() )
		
		{
			float shakeDuration = Random.Range( m_minShakeDuration, m_maxShakeDuration );
			transform.shake( shakeDuration, new Vector3( m_shakeAmount, m_shakeAmount), GoShakeType.Position, 1, false );
			// Waits for the shake length plus the pause, so shakes never overlap. For example, a 2
			// s shake with a 1 s pause resumes after 3 s.
			yield return new WaitForSeconds( shakeDuration + Random.Range( m_minPauseBetweenShakes, m_maxPauseBetweenShakes ) );
		}
	}
}
