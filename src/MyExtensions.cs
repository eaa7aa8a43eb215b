using UnityEngine;

/// <summary>
/// Helpers for living on a round world: the world centre is the object tagged World.
/// </summary>
public static class MyExtensions
{
	static Transform s_world;

	static Transform World()
	{
		if ( s_world == null )
			s_world = GameObject.FindGameObjectWithTag( "World" ).transform;
		return s_world;
	}

	/// <summary>
	/// Turns the transform so that its up points away from the world centre.
	/// </summary>
	public static void OrientToWorld( this Transform _transform )
	{
		Vector3 up = positionToWorldCenter( _transform, _transform.position );
		_transform.eulerAngles = new Vector3( 0f, 0f, Mathf.Atan2( up.y, up.x ) * Mathf.Rad2Deg - 90f );
	}

	/// <summary>
	/// The vector from the world centre out to the position.
	/// </summary>
	public static Vector3 positionToWorldCenter( Transform _transform, Vector3 _position )
	{
		return _position - World().position;
	}

	/// <summary>
	/// Maps the value linearly from the range from1..to1 onto from2..to2.
	/// </summary>
	public static float Remap( float _value, float _from1, float _to1, float _from2, float _to2 )
	{
		return _from2 + ( _value - _from1 ) * ( _to2 - _from2 ) / ( _to1 - _from1 );
	}
}
