/*
 * Child trigger that makes its parent Carryable the nearby pickup and points the F prompt at it
 * when the player enters, then clears both on exit.
 */
using UnityEngine;

public class CarryTrigger : MonoBehaviour {
	
	Carryable m_carryable;
	FNotification m_fnotify;

	void Start()
	{
		m_carryable = transform.parent.GetComponent<Carryable > ();
		m_fnotify = GameObject.FindObjectOfType<FNotification > ();
	}
	void OnTriggerEnter2D(Collider2D _other)
	{
		
		if ( _other.tag == "Player" && Carryable.CurrentlyCarried != m_carryable )
		{
			Debug.Log( "Found new nearby item: " + m_carryable.name );
			m_fnotify.FObject = m_carryable.transform;
			Carryable.Nearby = m_carryable;
		}

	}

	void OnTriggerExit2D( Collider2D	 _other )
	{
		
		// The ownership check keeps leaving this trigger from clearing a different item found
		// since.
		if ( _other.tag == "Player" && Carryable.Nearby == m_carryable )
		{
			m_fnotify.FObject = null;
			Carryable.Nearby = null;
		}
	}
}
