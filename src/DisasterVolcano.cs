/*
 * Volcano disaster spawned at the Volcano-tagged object. While active, it shakes its own position
 * by 5 units for a short random time, then pauses for a random interval. Stopping destroys the
 * effect object and posts VOLCANO_STOPPED, which lets DisasterManager schedule another.
 */
using UnityEngine;
using System.Collections;
using Prime31.MessageKit;

public class DisasterVolcano : Disaster {
	
	
	[SerializeField]	public float m_minFlashDuration = .01f;
	[SerializeField]	public float m_maxFlashDuration = .1f;
	

	
	[SerializeField]	public float m_minPauseBetweenShakes = .5f;
	[SerializeField]	public float m_maxPauseBetweenShakes = 2.5f;
	
	GoTweenChain gtc;

	
	public override void StartEffect()
	{
		base.StartEffect();
		StartCoroutine( DoEffect() );
		MessageQueue.PostMessage ( "The volcano began to erupt..." );
	}
	
	public override void StopEffect ()
	{
		base.StopEffect();
		Destroy ( gameObject );
		
		MessageKit.post ( MESSAGES.VOLCANO_STOPPED );
		MessageQueue.PostMessage ( "The volcano stopped erupting!");
	}
	
	IEnumerator DoEffect()
	{
		while( isActive() )
		{

			// The flash-duration fields, 0.01 to 0.1 s by default, set the length of each shake.
			float shakeDuration = Random.Range( m_minFlashDuration, m_maxFlashDuration );
			transform.shake( shakeDuration, new Vector3( 5.0f, 5.0f), GoShakeType.Position);
			yield return new WaitForSeconds (shakeDuration + Random.Range( m_minPauseBetweenShakes, m_maxPauseBetweenShakes ) );
		}
	}
}
