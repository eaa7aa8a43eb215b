/*
 * On game start and at each day end, compares the temple's layer against three thresholds and
 * schedules each disaster whose threshold is reached. Each spawned flag stays set from scheduling
 * until that disaster's stopped message arrives, so a disaster is never scheduled twice at once.
 * Disaster.AnyActive reads these flags to decide whether the day can end.
 */
using UnityEngine;
using System.Collections;
using Prime31.MessageKit;

public class DisasterManager : MonoBehaviour {
	Temple theTemple;
	[HideInInspector] public bool _disaster_1_spawned;
	[HideInInspector] public bool _disaster_2_spawned;
	[HideInInspector] public bool _disaster_3_spawned;

	/// <summary>
	/// Temple layers at which the storm, earthquake and volcano become possible. With the defaults,
	/// the earthquake comes first, at layer 2.
	/// </summary>
	[SerializeField]	public int DisasterLevel_1 = 4;
	[SerializeField]	public int DisasterLevel_2 = 2;
	[SerializeField]	public int DisasterLevel_3 = 5;

	/// <summary>
	/// Random delay in seconds before each scheduled disaster starts, with the minimum in x and the
	/// maximum in y.
	/// </summary>
	public Vector2 m_1SpawnRange = new Vector2(0, 10);
	public Vector2 m_2SpawnRange = new Vector2(8, 20);
	public Vector2 m_3SpawnRange = new Vector2(15, 25);

	void Start()
	{
		theTemple = FindObjectOfType<Temple>();
		MessageKit.addObserver ( MESSAGES.DAY_ENDED, dayEnded );
		MessageKit.addObserver ( MESSAGES.STORM_STOPPED, disaster1Stopped );
		MessageKit.addObserver ( MESSAGES.EARTHQUAKE_STOPPED, disaster2Stopped );
		MessageKit.addObserver ( MESSAGES.VOLCANO_STOPPED, disaster3Stopped );
		MessageKit.addObserver ( MESSAGES.GAME_STARTED, dayEnded	);
		
	}

	void dayEnded()
	{
		Debug.Log ( "DAY ENDED " + theTemple.TempleLayer + ", " + DisasterLevel_2 );
		if ( !_disaster_1_spawned && theTemple.TempleLayer >= DisasterLevel_1 ) 
		{
			// Set before the delay starts, so a second day end during the wait does not schedule a
			// duplicate.
			_disaster_1_spawned = true; 
			StartCoroutine ( spawnDisaster1() );
		}

		if ( !_disaster_2_spawned && theTemple.TempleLayer >= DisasterLevel_2 ) 
		{
			Debug.Log ( "DisasterManager:: Spawn earthquake" );
			_disaster_2_spawned = true; 
			StartCoroutine ( spawnDisaster2() );
		}

		if ( !_disaster_3_spawned && theTemple.TempleLayer >= DisasterLevel_3 ) 
		{
			_disaster_3_spawned = true; 
			StartCoroutine ( spawnDisaster3() );
		}
	}

	void disaster1Stopped()
	{
		_disaster_1_spawned = false;
	}

	void disaster2Stopped()
	{
		_disaster_2_spawned = false;
	}

	void disaster3Stopped()
	{
		_disaster_3_spawned = false;
	}


	IEnumerator spawnDisaster1()
	{
		yield return new WaitForSeconds( Random.Range ( m_1SpawnRange.x, m_1SpawnRange.y ) );
		FindObjectOfType<GameState>().SpawnStorm();
	}

	IEnumerator spawnDisaster2()
	{
		Debug.Log ("Spawn disaster 2 - earthquake" );
		yield return new WaitForSeconds( Random.Range ( m_2SpawnRange.x, m_2SpawnRange.y ) );
		FindObjectOfType<GameState>().TriggerEarthquake();
	}

	IEnumerator spawnDisaster3()
	{
		yield return new WaitForSeconds( Random.Range ( m_3SpawnRange.x, m_3SpawnRange.y ) );
		FindObjectOfType<GameState>().TriggerVolcano();
	}
}
