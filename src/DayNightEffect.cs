/*
 * Each frame, measures the player's distance from the sun and the moon and writes them, remapped,
 * to two audio mixer parameters. The sun distance drives the night volume and the moon distance
 * drives the day volume.
 */
using UnityEngine;
using UnityEngine.Audio;

public class DayNightEffect : MonoBehaviour {
	
	public AudioMixer m_audioMixer;
	public Color m_nightColor;
	public Color m_dayColor;
		
	Transform m_sun;
	Transform m_moon;
	
	[Range(0, 1f)]	
	public float m_nightIntensity = .5f;
	
	[Range( 0, 1f )]
	public float m_dayIntensity = .5f;

	// Use this for initialization
	void Start () 
	{
		m_sun = GameObject.FindGameObjectWithTag( "Sun" ).transform;
		m_moon = GameObject.FindGameObjectWithTag( "Moon" ).transform;
	}

	void SyncValues()
	{

		// Before the game starts the fields still update, but the mixer keeps its previous values.
		if ( GameState.instance.hasGameStarted )
		{
			m_audioMixer.SetFloat("DayVolume", m_dayIntensity);
			m_audioMixer.SetFloat("NightVolume", m_nightIntensity);
		}
		
	}

	void Update()
	{
		float sunDist = ( m_sun.position - GameState.instance.player.transform.position ).magnitude;
		float moonDist = ( m_moon.position - GameState.instance.player.transform.position ).magnitude;
		
		// Distances from 10 to 40 are remapped onto -80 to -25 for night and -80 to -5 for day.
		m_nightIntensity = MyExtensions.Remap( sunDist, 10, 40, -80, -25 ); 		
		m_dayIntensity = MyExtensions.Remap( moonDist, 10, 40, -80, -5 ); 		

		SyncValues();
	}
}
