/*
 * Storm disaster spawned from a prefab. While active, it flashes a lightning sprite by tweening
 * its alpha up to a random opacity and back to zero, then waits a random gap before the next
 * flash. Stopping kills the sprite's tweens, destroys the storm object and posts STORM_STOPPED.
 */
using UnityEngine;
using System.Collections;
using Prime31.MessageKit;

public class DisasterStorm : Disaster 
{

	[SerializeField]	public SpriteRenderer m_lightningSprite;
	[SerializeField]	public float m_minFlashDuration = .01f;
	[SerializeField]	public float m_maxFlashDuration = .1f;
	[SerializeField]	public float m_maxLightningOpacity = .4f;

	float m_minLightningOpacity;

	GoTweenChain gtc;

	public override void StartEffect()
	{
		base.StartEffect();

		StartCoroutine( DoEffect() );
		MessageQueue.PostMessage( "A storm began..." );
	}

	public override void StopEffect ()
	{
		base.StopEffect();
		Go.killAllTweensWithTarget( m_lightningSprite );
		Destroy ( gameObject );

		MessageKit.post ( MESSAGES.STORM_STOPPED );
		MessageQueue.PostMessage( "The storm ended..." );
	}
		
	IEnumerator DoEffect()
	{
		while( isActive() )
		
		{
			// Lightning effect
			float lightningDuration = Random.Range( m_minFlashDuration, m_maxFlashDuration );
			float delayUntilNextFlash = Random.Range( .21f, 1.5f );

			gtc = new GoTweenChain();


			gtc.append(Go.to( m_lightningSprite, lightningDuration, new GoTweenConfig().colorProp( "color", new Color( 1, 1, 1,  Random.Range ( m_minLightningOpacity, m_maxLightningOpacity ) ) ) ));
			gtc.append(Go.to( m_lightningSprite, lightningDuration, new GoTweenConfig().colorProp( "color", new Color( 1, 1, 1, 0 ) ) ));
			gtc.autoRemoveOnComplete = true;
			// Each loop waits for both tween halves plus the gap. A 0.05 s flash with a 1 s gap
			// gives 1.1 s, so successive chains don't overlap.
			lightningDuration = 2 * lightningDuration + delayUntilNextFlash;
			
			
			gtc.appendDelay(delayUntilNextFlash);
			gtc.play();

			yield return new WaitForSeconds( lightningDuration );
		}
	}
}
