/*
 * Shows the shared F prompt beside whichever transform was last assigned to FObject. It hides the
 * prompt when nothing is assigned or the player is airborne. Setting FObject, or either player
 * air/ground message, re-syncs it.
 */
using UnityEngine;
using Prime31.MessageKit;

public class FNotification : MonoBehaviour 
{
	/// <summary>
	/// These statics are shared by every instance and looked up once by whichever instance wakes
	/// first.
	/// </summary>
	public static GameObject World;
	public static GameObject notificationGO = null;

	Transform m_fObject;

	void Awake()
	{
		if ( World == null )
		{
			World = GameObject.FindGameObjectWithTag( "World" );
			if ( World == null )
			{
				Debug.Log( "WARNING. Expecting object with tag 'World' in scene." );
			}
		}
		
		if ( notificationGO == null )
		{
			notificationGO = GameObject.FindGameObjectWithTag( "Action_Notification" );
			if ( notificationGO == null )
			{
				Debug.Log( "WARNING. Expecting object with tag 'Action_Notification' in scene." );
			}
			notificationGO.SetActive( false );
		}
		MessageKit.addObserver ( MESSAGES.PLAYER_IN_AIR, delegate { SyncUI(); } );
		MessageKit.addObserver ( MESSAGES.PLAYER_ON_GROUND, delegate { SyncUI(); } );
	}
	void SyncUI()
	{
		if ( m_fObject == null || PlayerController.InAir )
		{
			notificationGO.SetActive( false );
			return;
		}

		notificationGO.SetActive( true );
		// Scales the offset from the World object by 1.2, so a target 10 units out puts the prompt
		// 12 units out.
		notificationGO.transform.position = World.transform.position + ( m_fObject.position - World.transform.position ) * 1.2f;

		notificationGO.transform.OrientToWorld();
	}

	public Transform FObject
	{
		set
		{
			m_fObject = value;
			SyncUI();
		}
	}
}
