// Small replacement for the GoKit tween library, which can't be had here: colour tweens, chains and
// the position shake, with only the members that src/ calls, driven each frame by Go.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GoShakeType { Position }

public class GoTweenConfig
{
	internal List<KeyValuePair<string, Color>> m_colors = new List<KeyValuePair<string, Color>>();

	public GoTweenConfig colorProp( string _property, Color _to )
	{
		m_colors.Add( new KeyValuePair<string, Color>( _property, _to ) );
		return this;
	}
}

public class GoTween
{
	internal object m_target;
	internal float m_duration;
	internal Action m_begin;
	internal Action<float> m_apply;
	float m_elapsed = -1;
	Action<GoTween> m_onComplete;

	public GoTween setOnCompleteHandler( Action<GoTween> _handler )
	{
		m_onComplete = _handler;
		return this;
	}

	/// <summary>
	/// Advances the tween; true once it has ended.
	/// </summary>
	internal virtual bool Step( float _dt )
	{
		if ( m_elapsed < 0 )
		{
			m_elapsed = 0;
			m_begin?.Invoke();
		}
		m_elapsed += _dt;
		float t = m_duration > 0 ? Math.Min( 1f, m_elapsed / m_duration ) : 1f;
		m_apply?.Invoke( t );
		if ( t < 1 ) return false;
		m_onComplete?.Invoke( this );
		return true;
	}

	internal virtual bool Targets( object _target ) { return m_target == _target; }
}

public class GoTweenChain : GoTween
{
	List<GoTween> m_tweens = new List<GoTween>();
	public bool autoRemoveOnComplete;

	/// <summary>
	/// The tween then runs only inside the chain, after those appended before it.
	/// </summary>
	public GoTweenChain append( GoTween _tween )
	{
		Go.s_tweens.Remove( _tween );
		m_tweens.Add( _tween );
		return this;
	}

	public GoTweenChain appendDelay( float _seconds )
	{
		m_tweens.Add( new GoTween { m_duration = _seconds } );
		return this;
	}

	public void play() { Go.Add( this ); }

	internal override bool Step( float _dt )
	{
		if ( m_tweens.Count > 0 && m_tweens[ 0 ].Step( _dt ) ) m_tweens.RemoveAt( 0 );
		return m_tweens.Count == 0 && autoRemoveOnComplete;
	}

	internal override bool Targets( object _target ) { return m_tweens.Exists( t => t.Targets( _target ) ); }
}

/// <summary>
/// Starts tweens and runs them from a behaviour that it makes for itself.
/// </summary>
public class Go : MonoBehaviour
{
	internal static List<GoTween> s_tweens = new List<GoTween>();
	static Go s_driver;

	internal static void Add( GoTween _tween )
	{
		if ( s_driver == null ) s_driver = new GameObject( "Go" ).AddComponent<Go>();
		s_tweens.Add( _tween );
	}

	/// <summary>
	/// Tweens each Color property that the config names, from its value when the tween begins.
	/// </summary>
	public static GoTween to( object _target, float _duration, GoTweenConfig _config )
	{
		var properties = _config.m_colors.Select( c => _target.GetType().GetProperty( c.Key ) ).ToList();
		var from = new List<Color>();
		GoTween tween = new GoTween { m_target = _target, m_duration = _duration };
		tween.m_begin = () => from = properties.Select( p => ( Color )p.GetValue( _target ) ).ToList();
		tween.m_apply = t =>
		{
			for ( int i = 0; i < properties.Count; i++ ) properties[ i ].SetValue( _target, Color.Lerp( from[ i ], _config.m_colors[ i ].Value, t ) );
		};
		Add( tween );
		return tween;
	}

	public static void killAllTweensWithTarget( object _target )
	{
		s_tweens.RemoveAll( t => t.Targets( _target ) );
	}

	void Update()
	{
		foreach ( GoTween tween in s_tweens.ToArray() )
			if ( s_tweens.Contains( tween ) && tween.Step( Time.deltaTime ) ) s_tweens.Remove( tween );
	}
}

public static class GoKitTransformExtensions
{
	/// <summary>
	/// Jitters the position within the magnitude every frameMod frames, then puts it back.
	/// </summary>
	public static GoTween shake( this Transform _transform, float _duration, Vector3 _magnitude, GoShakeType _shakeType, int _frameMod = 1, bool _useLocalProperties = true )
	{
		Vector3 origin = Vector3.zero;
		int frame = 0;
		GoTween tween = new GoTween { m_target = _transform, m_duration = _duration };
		tween.m_begin = () => origin = _transform.position;
		tween.m_apply = t =>
		{
			if ( t >= 1 ) _transform.position = origin;
			else if ( frame++ % _frameMod == 0 )
				_transform.position = origin + new Vector3( UnityEngine.Random.Range( -_magnitude.x, _magnitude.x ), UnityEngine.Random.Range( -_magnitude.y, _magnitude.y ) );
		};
		Go.Add( tween );
		return tween;
	}
}
