/*
 * Carryable follower that plays a grumble on pickup and destroys its first child when destroyed.
 */
using UnityEngine;
using Prime31.MessageKit;

public class Follower : Carryable 
{
	public override void Carry()
	{
		base.Carry ( );
		MessageKit.post ( MESSAGES.GRUMBLE_EFFECT );
	}
	void OnDestroy()
	{
		Destroy ( transform.GetChild(0).gameObject );
	}
}
