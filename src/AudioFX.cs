/*
 * Loads each sound effect from Resources once in Start and subscribes one MessageKit observer per
 * effect message, so any script can trigger a sound by posting the matching message. Every clip
 * plays as a one-shot through the single AudioSource on this object, so overlapping effects don't
 * cut each other off.
 */
using UnityEngine;
using Prime31.MessageKit;

public class AudioFX : MonoBehaviour 
{
	AudioClip m_soloPrayer;
	AudioClip m_dance;
	AudioClip m_scream;

	AudioClip m_pickup;

	AudioClip m_corn;
	AudioClip m_fruit;
	AudioClip m_gem;
	AudioClip m_fish;

	AudioClip m_altarPlacement;

	AudioClip m_templeRumble;
	AudioClip m_templeSuccess;

	AudioClip m_grumble;

	/// <summary>
	/// Fetched in Start, so Play must not run before Start has.
	/// </summary>
	AudioSource m_audio;

	public void Play( AudioClip _src )
	{
		// A volume scale of 5 multiplies the clip's loudness relative to the source's own volume.
		m_audio.PlayOneShot ( _src, 5.0f );
	}

	void Start()
	{
		m_audio = GetComponent< AudioSource >();
		// The `as` cast yields null if the asset at that path is missing or is not an AudioClip.
		m_soloPrayer = Resources.Load( "Sounds/FX/Solo Prayer" ) as AudioClip;
		// Observers are registered in Start, so effect messages posted before this object starts
		// play nothing.
		MessageKit.addObserver ( MESSAGES.SOLO_PRAYER_EFFECT, delegate { Play( m_soloPrayer ); } );

		m_corn = Resources.Load( "Sounds/FX/Corn" ) as AudioClip;
		// The corn, fruit, gem and fish handlers also print the effect name to the console.
		MessageKit.addObserver ( MESSAGES.CORN_EFFECT, delegate { print("Corn"); Play( m_corn ); } );
		
		m_fruit = Resources.Load( "Sounds/FX/Fruit" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.FRUIT_EFFECT, delegate { print("Fruit"); Play( m_fruit ); } );
		
		m_gem = Resources.Load( "Sounds/FX/Gem" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.GEM_EFFECT, delegate { print("Gem"); Play( m_gem ); } );
		
		m_fish = Resources.Load( "Sounds/FX/Fish" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.FISH_EFFECT, delegate { print("Fish"); Play( m_fish ); } );

		m_altarPlacement = Resources.Load( "Sounds/FX/Altar Placement" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.ALTAR_PLACEMENT_EFFECT, delegate { Play( m_altarPlacement ); } );

		m_templeRumble = Resources.Load( "Sounds/FX/Volcano" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.TEMPLE_RUMBLE_EFFECT, delegate { Play( m_templeRumble ); } );

		m_templeSuccess = Resources.Load( "Sounds/FX/Hammer, Chisel and Cheering" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.TEMPLE_SUCCESS_EFFECT, delegate { Play( m_templeSuccess ); } );

		m_dance = Resources.Load( "Sounds/FX/Dance" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.DANCE_EFFECT, delegate { Play( m_dance ); } );

		m_scream = Resources.Load( "Sounds/FX/Scream" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.SCREAM_EFFECT, delegate { Play( m_scream ); } );

		m_pickup = Resources.Load( "Sounds/FX/Pickup" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.PICKUP_EFFECT, delegate { Play( m_pickup ); } );

		m_grumble = Resources.Load( "Sounds/FX/Grumble" ) as AudioClip;
		MessageKit.addObserver ( MESSAGES.GRUMBLE_EFFECT, delegate { Play( m_grumble ); } );

	}
}
