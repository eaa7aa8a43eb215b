/*
 * Interactable that, when used with empty hands, spawns one copy of its item per day. The copy
 * appears two units along the normalized positionToWorldCenter direction and is thrown along it at
 * speed 5. The interactable then disables itself until DAY_ENDED resets it.
 */
using UnityEngine;
using Prime31.MessageKit;

public abstract class Dropable : Interactable {
	
	public Carryable m_ItemToDrop;
	bool m_HasDroppedToday = false;

	protected abstract void triggerDropSound();

	protected void Awake()
	{
		MessageKit.addObserver ( 
		        MESSAGES.DAY_ENDED, newDay );
		newDay();
	}

	protected void newDay()
	{
		m_HasDroppedToday = false;
		enabled = true;
	}

	public override void Handle( Carryable _item )
	{

		if ( _item == null && !m_HasDroppedToday ) 
		{
			Carryable c = (Carryable)Instantiate( m_ItemToDrop, transform.position + MyExtensions.positionToWorldCenter ( transform, transform.position ).normalized * 2, Quaternion.identity);
			c.name = m_ItemToDrop.name;
			c.GetComponent<Rigidbody2D>().velocity = MyExtensions.positionToWorldCenter ( transform, transform.position ).normalized * 5;
		
			// Clears the nearby interactable and the F prompt, so the spent source is no longer
			// offered.
			NearbyInteractable = null;

			m_HasDroppedToday = true;
			enabled = false;
			m_fNotify.FObject = null;

			triggerDropSound();
		}

	}
}
