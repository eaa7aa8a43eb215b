/*
 * Pickup item with static slots for the one carried item and the one item in reach. Carry works
 * only for the item in reach: it drops any carried item, makes this one kinematic and points the F
 * prompt at it. Drop throws the item at speed 5 along the normalized positionToWorldCenter vector,
 * restores physics and destroys the item if asked.
 */
using UnityEngine;
using Prime31.MessageKit;

[RequireComponent( typeof( Collider2D ) )]
[RequireComponent( typeof( Rigidbody2D ) )]
public class Carryable : MonoBehaviour {

	public static Carryable Nearby;
	FNotification m_fNotify;

	[SerializeField]
	ItemType m_type;

	Transform m_transform;
	Rigidbody2D m_rb;

	public static Carryable CurrentlyCarried = null;
	
	public Vector2 carryOffset {
		get{
			return m_carryOffset;
		}
	}

	public float carryRotation {
		get{
			return m_carryRotation;
		}
	}

	[SerializeField]	Vector2 m_carryOffset = Vector2.zero;
	[SerializeField]	public 	float m_carryRotation = 90f;

	public ItemType Type
	{
		get
		{
			return m_type;
		}
	}

	public void SetPos ( Vector3 _pos )
	{
		m_transform.position = _pos;
	}

	public void SetRot ( float _rot )
	{
		m_transform.eulerAngles = new Vector3( 0f, 0f, _rot );
	}

	public void Drop( bool _destroy = false )
	{
		m_rb.velocity = MyExtensions.positionToWorldCenter ( transform, transform.position ).normalized * 5;
		m_rb.isKinematic = false;
		CurrentlyCarried = null;
		if ( _destroy ) Destroy ( this.gameObject );
	}

	public virtual void Carry()
	{
		if ( Nearby == this )
		{
			// Drop clears CurrentlyCarried, after which this item takes the slot.
			if ( CurrentlyCarried != null ) 
				CurrentlyCarried.Drop();

			MessageKit.post( MESSAGES.PICKUP_EFFECT );

			m_fNotify.FObject = transform;
			CurrentlyCarried = this;
			Nearby = null;
			m_rb.isKinematic = true;
			MessageQueue.PostMessage( "Picked up 1 " + name + " (F to drop)" );

		}
	}

	void Start()
	{
		m_rb = GetComponent< Rigidbody2D >();
		m_transform = GetComponent< Transform >();
		m_fNotify = GameObject.FindObjectOfType<FNotification > ();
		transform.OrientToWorld();
	}
}
