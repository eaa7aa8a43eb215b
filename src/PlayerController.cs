using UnityEngine;
using Prime31.MessageKit;

/// <summary>
/// Moves the player round the world, tells when it leaves and meets the ground, and keeps the
/// carried item with it.
/// </summary>
[RequireComponent( typeof( Rigidbody2D ) )]
public class PlayerController : MonoBehaviour {

	public static bool InAir = false;

	[SerializeField]	float m_walkSpeed = 4f;
	[SerializeField]	float m_jumpSpeed = 5f;
	/// <summary>
	/// How much further from the world centre than where it stands the player must be to be in the air.
	/// </summary>
	[SerializeField]	float m_airMargin = .05f;

	Rigidbody2D m_rb;
	float m_groundDistance;

	/// <summary>
	/// Sets the speed along the surface, clockwise for a positive direction, and keeps the part
	/// toward or away from the world centre.
	/// </summary>
	public void Walk( float _direction )
	{
		Vector2 up = Up();
		Vector2 clockwise = new Vector2( up.y, -up.x );
		m_rb.velocity = up * Vector2.Dot( m_rb.velocity, up ) + clockwise * ( _direction * m_walkSpeed );
	}

	/// <summary>
	/// Only from the ground; the world's pull brings the player back.
	/// </summary>
	public void Jump()
	{
		if ( !InAir ) m_rb.velocity += ( Vector2 )Up() * m_jumpSpeed;
	}

	Vector3 Up()
	{
		return MyExtensions.positionToWorldCenter( transform, transform.position ).normalized;
	}

	void Start()
	{
		m_rb = GetComponent< Rigidbody2D >();
		// The player starts standing on the world.
		m_groundDistance = MyExtensions.positionToWorldCenter( transform, transform.position ).magnitude;
	}

	void Update()
	{
		transform.OrientToWorld();

		bool inAir = MyExtensions.positionToWorldCenter( transform, transform.position ).magnitude > m_groundDistance + m_airMargin;
		if ( inAir != InAir )
		{
			InAir = inAir;
			MessageKit.post( InAir ? MESSAGES.PLAYER_IN_AIR : MESSAGES.PLAYER_ON_GROUND );
		}

		Carryable carried = Carryable.CurrentlyCarried;
		if ( carried != null )
		{
			carried.SetPos( transform.TransformPoint( carried.carryOffset ) );
			carried.SetRot( transform.eulerAngles.z + carried.carryRotation );
		}
	}
}
