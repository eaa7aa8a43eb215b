/*
 * Singleton scene controller that holds the player and world transforms, starts the game on the
 * first key press and launches disasters on request. Controls stay locked from Start until that
 * key press, which posts GAME_STARTED, resets the camera and starts the first day.
 * HandleActionButton routes the action key by priority: first pick up a nearby item, else use a
 * nearby interactable with the carried item (possibly null), else drop what is carried.
 */
using UnityEngine;
using Prime31.MessageKit;

public class GameState : MonoBehaviour 
{
	#region Singleton
	public static GameState instance = null;
	#endregion

	#region Fields
	[SerializeField] 	private Disaster m_earthquake;
	[SerializeField] 	private GameObject m_stormPrefab;
	[SerializeField] 	private GameObject m_volcanoEffect;
	#endregion

	#region Furthers
	[HideInInspector]	public Transform player;
	[HideInInspector]	public Transform world;
	#endregion

	public void TriggerEarthquake( )
	{
		// The earthquake is a persistent scene object, whereas the storm and volcano are
		// instantiated from prefabs each time.
		m_earthquake.StartEffect();
	}

	public void SpawnStorm()
	{
		GameObject g = (GameObject)Instantiate ( m_stormPrefab, world.transform.position, Quaternion.identity );
		g.transform.OrientToWorld();
		g.GetComponent<DisasterStorm>().StartEffect();
	}

	public void TriggerVolcano( )
	{
		GameObject g = (GameObject)Instantiate ( m_volcanoEffect, GameObject.FindGameObjectWithTag( "Volcano" ).transform.position, Quaternion.identity );
		g.transform.OrientToWorld();
		g.GetComponent<DisasterVolcano> ( ).StartEffect();
	}

	public void HandleActionButton()
	{
		if( Carryable.Nearby != null )
		{
			Carryable.Nearby.Carry();
		} 
		else if ( Interactable.NearbyInteractable != null )
		{
			Interactable.NearbyInteractable.Handle( Carryable.CurrentlyCarried );
		}
		else if ( Carryable.CurrentlyCarried != null )
		{
			Carryable.CurrentlyCarried.Drop();	
		}
	}


	void OnGUI()
	{
	}

	void Start()
	{
		KeyboardInput.ControlLock = true ;
		player = GameObject.FindGameObjectWithTag( "Player" ).transform ;
		world = GameObject.FindGameObjectWithTag( "World" ).transform ;
	}

	bool m_hasGameStarted = false;
	public bool hasGameStarted {
		get{
			return m_hasGameStarted;
		}
	}

	void Update()
	{
		if ( Input.anyKeyDown && !m_hasGameStarted )
		{
			MessageKit.post ( MESSAGES.GAME_STARTED );
			CameraFollowPlayer c = Camera.main.GetComponent<CameraFollowPlayer > ();
			
			c.ResetCameraTarget();
			c.zoomSize = c.defaultZoomSize;

			KeyboardInput.ControlLock = false;
			m_hasGameStarted = true;

			FindObjectOfType<Orbit>().startDay ( null );
		}
	}

	void Awake()
	{
		Screen.SetResolution(1920, 1080, true);
		if ( instance != null )
		{
			Debug.LogWarning( "Found a previous instance" );
		}
		// A later instance replaces the earlier one after the warning, and the old one is not
		// destroyed.
		instance = this;
	}

	
}
