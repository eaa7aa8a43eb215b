/*
 * Lagoon source whose drop plays the fish sound effect.
 */
using UnityEngine;
using Prime31.MessageKit;

public class Dropable_Lagoon : Dropable {
	protected override void triggerDropSound ()
	{
		MessageKit.post( MESSAGES.FISH_EFFECT );
	}
}
