using UnityEngine;
using System.Collections;
using Prime31.MessageKit;

/// <summary>
/// Takes the offerings made at the altars and grows a layer at the end of each day that had one.
/// </summary>
public class Temple : MonoBehaviour {

	/// <summary>
	/// Each altar's sound, by AltarType: Prayer, Dance, Sacrifice.
	/// </summary>
	static readonly int[] s_altarEffects = { MESSAGES.SOLO_PRAYER_EFFECT, MESSAGES.DANCE_EFFECT, MESSAGES.SCREAM_EFFECT };

	int m_templeLayer = 0;
	bool m_offeredToday = false;

	public int TempleLayer {
		get{
			return m_templeLayer;
		}
	}

	void Start()
	{
		foreach ( Altar altar in FindObjectsOfType<Altar>() )
			altar.ItemPlaced += () => OnItemPlaced( altar );
	}

	void OnItemPlaced( Altar _altar )
	{
		MessageKit.post( s_altarEffects[ _altar.AltarType ] );

		// The carried item is the offering; with empty hands the altar has recorded a Prayer.
		if ( Carryable.CurrentlyCarried != null )
			Carryable.CurrentlyCarried.Drop( true );

		m_offeredToday = true;
		// Each altar answers the disaster of the same order; the day ends early once none is left.
		Disaster.StopAllOfType( ( DisasterType )_altar.AltarType );
	}

	public void DoEndOfDay( float _duration )
	{
		if ( m_offeredToday )
		{
			m_templeLayer++;
			MessageKit.post( MESSAGES.TEMPLE_SUCCESS_EFFECT );
		}
		else
		{
			MessageKit.post( MESSAGES.TEMPLE_RUMBLE_EFFECT );
		}

		StartCoroutine( EndDay( _duration ) );
	}

	IEnumerator EndDay( float _duration )
	{
		yield return new WaitForSeconds( _duration );
		m_offeredToday = false;
		MessageKit.post( MESSAGES.DAY_ENDED );
	}
}
