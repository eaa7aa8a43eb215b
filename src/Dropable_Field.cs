/*
 * Crop field source whose drop plays the corn sound effect.
 */
using UnityEngine;
using Prime31.MessageKit;

public class Dropable_Field : Dropable 
{
	protected override void triggerDropSound ()
	{
		MessageKit.post( MESSAGES.CORN_EFFECT );
	}
}
