// Stand-in for the Unity engine, which can't be had here: only the members that src/ and example/
// call. Plain frames, script messages found by reflection, coroutines and circle physics; the
// console stands in for the screen and the speaker. Engine is the host's side (example/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		public virtual string name { get; set; }

		/// <summary>
		/// A destroyed object compares equal to null, as in Unity.
		/// </summary>
		public static bool operator ==( Object _a, Object _b )
		{
			bool aNull = ( object )_a == null || _a.m_destroyed;
			bool bNull = ( object )_b == null || _b.m_destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals( _a, _b );
		}

		public static bool operator !=( Object _a, Object _b ) { return !( _a == _b ); }

		/// <summary>
		/// The rotation argument is ignored here; Unity gives the copy that rotation.
		/// </summary>
		public static Object Instantiate( Object _original, Vector3 _position, Quaternion _rotation )
		{
			GameObject source = _original as GameObject ?? ( ( Component )_original ).gameObject;
			int first = Engine.s_objects.Count;
			var map = new Dictionary<object, object>( ReferenceEqualityComparer.Instance );
			GameObject copy = Engine.Copy( source, null, map );
			foreach ( var pair in map )
			{
				if ( !( pair.Key is Component ) || pair.Key is Transform ) continue;
				for ( Type t = pair.Key.GetType(); t != typeof( MonoBehaviour ) && t != typeof( Behaviour ) && t != typeof( Component ); t = t.BaseType )
				{
					foreach ( FieldInfo f in t.GetFields( BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) )
					{
						object value = f.GetValue( pair.Key );
						f.SetValue( pair.Value, value != null && map.ContainsKey( value ) ? map[ value ] : value );
					}
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = _position;
			Engine.Awake( Engine.s_objects.Skip( first ).ToList() );
			return ( Object )map[ _original ];
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy( Object _object )
		{
			// Only a GameObject can be destroyed here: a component fails the cast, where Unity
			// removes just that component.
			Engine.s_toDestroy.Add( ( GameObject )_object );
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.Active().SelectMany( g => g.m_components ).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_inScene = true;
		bool m_active = true;
		/// <summary>
		/// Any string is taken as a tag here; Unity throws when a tag that is not defined in the
		/// project is set.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject( string _name )
		{
			name = _name;
			transform = new Transform { gameObject = this };
			m_components.Add( transform );
			Engine.s_objects.Add( this );
		}

		public bool activeSelf { get { return m_active; } }

		internal bool Live
		{
			get { return m_inScene && !m_destroyed && m_active && ( transform.parent == null || transform.parent.gameObject.Live ); }
		}

		public void SetActive( bool _value ) { m_active = _value; }

		public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			m_components.Add( c );
			if ( Engine.s_awake && Live ) Engine.Send( c, "Awake" );
			return c;
		}

		public static GameObject FindGameObjectWithTag( string _tag )
		{
			return Engine.Active().FirstOrDefault( g => g.tag == _tag );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public static void print( object _message ) { Debug.Log( _message ); }

		public void StartCoroutine( IEnumerator _routine ) { Engine.StartCoroutine( this, _routine ); }
	}

	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal float m_localAngle;
		Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		float Angle { get { return m_localAngle + ( m_parent == null ? 0 : m_parent.Angle ); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint( m_localPosition ); }
			set { m_localPosition = m_parent == null ? value : Rotate( value - m_parent.position, -m_parent.Angle ); }
		}

		/// <summary>
		/// Only the turn about z; read back within 0 to 360 as Unity does.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return new Vector3( 0, 0, ( Angle % 360 + 360 ) % 360 ); }
			set { m_localAngle = value.z - ( m_parent == null ? 0 : m_parent.Angle ); }
		}

		/// <summary>
		/// Keeps the world position and angle, as Unity's setter does.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position;
				float a = Angle;
				if ( m_parent != null ) m_parent.m_children.Remove( this );
				m_parent = value;
				if ( value != null ) value.m_children.Add( this );
				position = p;
				eulerAngles = new Vector3( 0, 0, a );
			}
		}

		public Transform GetChild( int _index ) { return m_children[ _index ]; }

		public Vector3 TransformPoint( Vector3 _point ) { return position + Rotate( _point, Angle ); }

		static Vector3 Rotate( Vector3 _p, float _degrees )
		{
			double r = _degrees * Math.PI / 180;
			float c = ( float )Math.Cos( r ), s = ( float )Math.Sin( r );
			return new Vector3( _p.x * c - _p.y * s, _p.x * s + _p.y * c, _p.z );
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2( float _x, float _y ) { x = _x; y = _y; }
		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
		public float magnitude { get { return ( float )Math.Sqrt( x * x + y * y ); } }
		public Vector2 normalized { get { return ( ( Vector3 )this ).normalized; } }
		public static float Dot( Vector2 _a, Vector2 _b ) { return _a.x * _b.x + _a.y * _b.y; }
		public static Vector2 operator +( Vector2 _a, Vector2 _b ) { return new Vector2( _a.x + _b.x, _a.y + _b.y ); }
		public static Vector2 operator -( Vector2 _a, Vector2 _b ) { return new Vector2( _a.x - _b.x, _a.y - _b.y ); }
		public static Vector2 operator *( Vector2 _a, float _f ) { return new Vector2( _a.x * _f, _a.y * _f ); }
		public static implicit operator Vector3( Vector2 _v ) { return new Vector3( _v.x, _v.y ); }
		public static implicit operator Vector2( Vector3 _v ) { return new Vector2( _v.x, _v.y ); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float _x, float _y, float _z = 0 ) { x = _x; y = _y; z = _z; }
		public static Vector3 zero { get { return new Vector3( 0, 0 ); } }
		public float magnitude { get { return ( float )Math.Sqrt( x * x + y * y + z * z ); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * ( 1 / m ) : zero; } }
		public static Vector3 Lerp( Vector3 _a, Vector3 _b, float _t ) { return _a + ( _b - _a ) * Mathf.Clamp01( _t ); }
		public static Vector3 operator +( Vector3 _a, Vector3 _b ) { return new Vector3( _a.x + _b.x, _a.y + _b.y, _a.z + _b.z ); }
		public static Vector3 operator -( Vector3 _a, Vector3 _b ) { return new Vector3( _a.x - _b.x, _a.y - _b.y, _a.z - _b.z ); }
		public static Vector3 operator *( Vector3 _a, float _f ) { return new Vector3( _a.x * _f, _a.y * _f, _a.z * _f ); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color( float _r, float _g, float _b, float _a ) { r = _r; g = _g; b = _b; a = _a; }
		public static Color clear { get { return new Color( 0, 0, 0, 0 ); } }
		public static Color Lerp( Color _x, Color _y, float _t )
		{
			return new Color( Mathf.Lerp( _x.r, _y.r, _t ), Mathf.Lerp( _x.g, _y.g, _t ), Mathf.Lerp( _x.b, _y.b, _t ), Mathf.Lerp( _x.a, _y.a, _t ) );
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Clamp01( float _v ) { return Math.Max( 0f, Math.Min( 1f, _v ) ); }
		public static float Lerp( float _a, float _b, float _t ) { return _a + ( _b - _a ) * Clamp01( _t ); }
		public static float Atan2( float _y, float _x ) { return ( float )Math.Atan2( _y, _x ); }
	}

	public static class Random
	{
		// A fixed seed, so that a typed script plays the same way each time.
		static System.Random s_random = new System.Random( 1 );
		public static float Range( float _min, float _max ) { return _min + ( float )s_random.NextDouble() * ( _max - _min ); }
	}

	public static class Time
	{
		internal static double s_time;
		/// <summary>
		/// A fixed 1/60 second per frame; in Unity deltaTime is the measured length of the last
		/// frame.
		/// </summary>
		public const float deltaTime = 1 / 60f;
		public static float time { get { return ( float )s_time; } }
	}

	public enum KeyCode { Space, F, LeftArrow, RightArrow }

	/// <summary>
	/// The one key that the host holds this frame, by name (left, right, space, f, ...).
	/// </summary>
	public static class Input
	{
		static string s_held;
		static bool s_down;

		internal static void Hold( string _key, bool _down ) { s_held = _key; s_down = _down; }
		public static bool anyKeyDown { get { return s_down && s_held != null; } }
		public static bool GetKey( KeyCode _key ) { return s_held == _key.ToString().Replace( "Arrow", "" ).ToLower(); }
		public static bool GetKeyDown( KeyCode _key ) { return s_down && GetKey( _key ); }
	}

	public static class Debug
	{
		public static void Log( object _message ) { Console.WriteLine( _message ); }
		public static void LogWarning( object _message ) { Console.WriteLine( _message ); }
	}

	public static class Screen
	{
		/// <summary>
		/// Does nothing here; Unity changes the screen resolution.
		/// </summary>
		public static void SetResolution( int _width, int _height, bool _fullscreen ) { }
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class RangeAttribute : Attribute { public RangeAttribute( float _min, float _max ) { } }
	/// <summary>
	/// Adds nothing here; in Unity, adding a script with this attribute adds the named component
	/// too.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public class RequireComponent : Attribute { public RequireComponent( Type _type ) { } }

	public class WaitForSeconds
	{
		internal float m_seconds;
		public WaitForSeconds( float _seconds ) { m_seconds = _seconds; }
	}

	public class AudioClip : Object { }

	public static class Resources
	{
		/// <summary>
		/// An AudioClip named by the path when Resources/path.* lies beside the program, else null.
		/// </summary>
		public static Object Load( string _path )
		{
			string dir = Path.Combine( AppContext.BaseDirectory, "Resources", Path.GetDirectoryName( _path ) );
			string name = Path.GetFileName( _path );
			// Only an AudioClip is made, holding just the name; Unity loads the asset of whatever
			// type lies under Resources.
			return Directory.Exists( dir ) && Directory.GetFiles( dir, name + ".*" ).Length > 0 ? new AudioClip { name = name } : null;
		}
	}

	/// <summary>
	/// The speaker's stand-in: writes each clip played.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot( AudioClip _clip, float _volumeScale )
		{
			// The volume scale is ignored here; Unity plays the clip at that volume.
			Console.WriteLine( "sound: " + ( _clip == null ? "(none)" : _clip.name ) );
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>
		/// With no object tagged MainCamera this throws; Unity's Camera.main gives null.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent<Camera>(); } }
	}

	public class SpriteRenderer : Component
	{
		public Color color { get; set; }
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// No gravity acts on a body here; in Unity a Rigidbody2D falls under gravity by default.
		/// </summary>
		public Vector2 velocity;
		public bool isKinematic;
	}

	/// <summary>
	/// A circle; one that is not a trigger, on an object with no Rigidbody2D, is solid ground.
	/// </summary>
	public class Collider2D : Behaviour
	{
		/// <summary>
		/// Unity's Collider2D is abstract and has no radius; here every collider is a circle, as
		/// CircleCollider2D is in Unity.
		/// </summary>
		public float radius = .5f;
		public bool isTrigger;
	}

	/// <summary>
	/// Pulls bodies in its object's trigger toward its centre; a negative force attracts.
	/// </summary>
	public class PointEffector2D : Behaviour
	{
		public float forceMagnitude;
	}

	/// <summary>
	/// The host's side of the stand-in: keeps the scene, wakes it and runs the frames.
	/// </summary>
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour m_owner;
			public IEnumerator m_routine;
			public double m_resumeAt;
		}

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<GameObject> s_toDestroy = new List<GameObject>();
		internal static bool s_awake;
		static List<Routine> s_routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		internal static List<GameObject> Active() { return s_objects.Where( g => g.Live ).ToList(); }

		/// <summary>
		/// Keeps the object and its children out of the scene until it is instantiated.
		/// </summary>
		public static void Prefab( GameObject _object )
		{
			_object.m_inScene = false;
			foreach ( Transform child in _object.transform.m_children ) Prefab( child.gameObject );
		}

		/// <summary>
		/// Wakes the objects built so far, in creation order.
		/// </summary>
		public static void Wake()
		{
			s_awake = true;
			Awake( s_objects );
		}

		internal static void Awake( List<GameObject> _objects )
		{
			foreach ( GameObject g in _objects.Where( g => g.Live ).ToList() )
				foreach ( Component c in g.m_components.ToList() ) Send( c, "Awake" );
		}

		/// <summary>
		/// Runs the frames of that many seconds (one at least) with the key held, pressed in the first.
		/// </summary>
		public static void Run( float _seconds, string _key )
		{
			int frames = Math.Max( 1, ( int )Math.Round( _seconds / Time.deltaTime ) );
			for ( int i = 0; i < frames; i++ )
			{
				Input.Hold( _key, i == 0 );
				Frame();
			}
			Input.Hold( null, false );
		}

		static void Frame()
		{
			Time.s_time += Time.deltaTime;
			Starts();
			foreach ( GameObject g in Active() )
				foreach ( MonoBehaviour m in g.m_components.OfType<MonoBehaviour>().ToList() )
					if ( m.enabled && m.m_started && g.Live ) Send( m, "Update" );
			foreach ( Routine r in s_routines.ToList() )
			{
				// A routine stops only when its owner is destroyed; Unity also stops it when the
				// owner's GameObject is deactivated.
				if ( r.m_owner == null ) s_routines.Remove( r );
				else if ( Time.s_time >= r.m_resumeAt - 1e-6 && !Resume( r ) ) s_routines.Remove( r );
			}
			// Objects made during this frame start before their first trigger message.
			Starts();
			// Physics and trigger messages come once per frame, after Update and the coroutines;
			// Unity steps physics on a fixed timestep before Update.
			Physics();
			while ( s_toDestroy.Count > 0 )
			{
				GameObject g = s_toDestroy[ 0 ];
				s_toDestroy.RemoveAt( 0 );
				Kill( g );
			}
		}

		static void Starts()
		{
			foreach ( GameObject g in Active() )
				foreach ( MonoBehaviour m in g.m_components.OfType<MonoBehaviour>().ToList() )
					if ( m.enabled && !m.m_started )
					{
						m.m_started = true;
						Send( m, "Start" );
					}
		}

		/// <summary>
		/// Calls OnDestroy while the children are still there, then takes them too.
		/// </summary>
		static void Kill( GameObject _object )
		{
			if ( _object.m_destroyed ) return;
			foreach ( Component c in _object.m_components.ToList() ) Send( c, "OnDestroy" );
			foreach ( Transform child in _object.transform.m_children.ToList() ) Kill( child.gameObject );
			_object.m_destroyed = true;
			_object.m_components.ForEach( c => c.m_destroyed = true );
			s_objects.Remove( _object );
		}

		internal static GameObject Copy( GameObject _source, Transform _parent, Dictionary<object, object> _map )
		{
			GameObject copy = new GameObject( _source.name ) { tag = _source.tag };
			copy.SetActive( _source.activeSelf );
			_map[ _source ] = copy;
			_map[ _source.transform ] = copy.transform;
			copy.transform.parent = _parent;
			copy.transform.m_localPosition = _source.transform.m_localPosition;
			copy.transform.m_localAngle = _source.transform.m_localAngle;
			foreach ( Component c in _source.m_components.Skip( 1 ) )
			{
				Component n = ( Component )Activator.CreateInstance( c.GetType() );
				n.gameObject = copy;
				copy.m_components.Add( n );
				_map[ c ] = n;
			}
			foreach ( Transform child in _source.transform.m_children ) Copy( child.gameObject, copy.transform, _map );
			return copy;
		}

		internal static void StartCoroutine( MonoBehaviour _owner, IEnumerator _routine )
		{
			Routine r = new Routine { m_owner = _owner, m_routine = _routine };
			if ( Resume( r ) ) s_routines.Add( r );
		}

		static bool Resume( Routine _r )
		{
			if ( !_r.m_routine.MoveNext() ) return false;
			WaitForSeconds wait = _r.m_routine.Current as WaitForSeconds;
			_r.m_resumeAt = Time.s_time + ( wait == null ? 0 : wait.m_seconds );
			return true;
		}

		/// <summary>
		/// Calls a script message by name, the most derived class's method winning, private ones of
		/// base classes included; an exception is written out and the frame goes on, as in Unity.
		/// </summary>
		internal static void Send( Component _target, string _message, params object[] _args )
		{
			if ( !( _target is MonoBehaviour ) ) return;
			Type type = _target.GetType();
			if ( !s_methods.TryGetValue( ( type, _message ), out MethodInfo method ) )
			{
				for ( Type t = type; t != typeof( MonoBehaviour ) && method == null; t = t.BaseType )
					method = t.GetMethod( _message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
				s_methods[ ( type, _message ) ] = method;
			}
			try
			{
				method?.Invoke( _target, _args );
			}
			catch ( TargetInvocationException e )
			{
				Console.Error.WriteLine( e.InnerException );
			}
		}

		static bool Touch( Collider2D _a, Collider2D _b )
		{
			return ( _a.transform.position - _b.transform.position ).magnitude < _a.radius + _b.radius;
		}

		static void Physics()
		{
			float dt = Time.deltaTime;
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
			PointEffector2D[] effectors = Object.FindObjectsOfType<PointEffector2D>();
			foreach ( Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where( b => !b.isKinematic ) )
			{
				Collider2D own = body.GetComponent<Collider2D>();
				foreach ( PointEffector2D e in effectors )
					if ( own != null && colliders.Any( c => c.isTrigger && c.gameObject == e.gameObject && Touch( c, own ) ) )
						body.velocity += ( ( Vector2 )( body.transform.position - e.transform.position ) ).normalized * e.forceMagnitude * dt;
				body.transform.position += ( Vector3 )( body.velocity * dt );
				if ( own == null ) continue;
				// Bodies are pushed out of ground circles only, so two bodies pass through each
				// other, unlike in Unity.
				foreach ( Collider2D ground in colliders.Where( c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null && Touch( c, own ) ) )
				{
					Vector2 normal = ( ( Vector2 )( body.transform.position - ground.transform.position ) ).normalized;
					body.transform.position = ground.transform.position + ( Vector3 )( normal * ( ground.radius + own.radius ) );
					float into = Vector2.Dot( body.velocity, normal );
					if ( into < 0 ) body.velocity -= normal * into;
				}
			}
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for ( int i = 0; i < colliders.Length; i++ )
				for ( int j = i + 1; j < colliders.Length; j++ )
				{
					Collider2D a = colliders[ i ], b = colliders[ j ];
					// Two overlapping colliders get trigger messages whenever one is a trigger;
					// Unity also needs a Rigidbody2D on one of them.
					if ( a.gameObject != b.gameObject && ( a.isTrigger || b.isTrigger ) && Touch( a, b ) ) touching.Add( ( a, b ) );
				}
			foreach ( var pair in touching.Where( p => !s_touching.Contains( p ) ).ToList() ) Tell( pair, "OnTriggerEnter2D" );
			foreach ( var pair in s_touching.Where( p => !touching.Contains( p ) && p.Item1 != null && p.Item2 != null ).ToList() ) Tell( pair, "OnTriggerExit2D" );
			s_touching = touching;
		}

		static void Tell( (Collider2D, Collider2D) _pair, string _message )
		{
			foreach ( Component c in _pair.Item1.gameObject.m_components.ToList() ) Send( c, _message, _pair.Item2 );
			foreach ( Component c in _pair.Item2.gameObject.m_components.ToList() ) Send( c, _message, _pair.Item1 );
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// The screen's stand-in: setting the text writes it.
	/// </summary>
	public class Text : Behaviour
	{
		string m_text = "";
		public Color color { get; set; }

		public string text
		{
			get { return m_text; }
			set { m_text = value; Console.WriteLine( "text: " + value ); }
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> m_values = new Dictionary<string, float>();

		/// <summary>
		/// Any name is stored and true is returned; Unity returns false for a name that is not an
		/// exposed parameter of the mixer.
		/// </summary>
		public bool SetFloat( string _name, float _value ) { m_values[ _name ] = _value; return true; }
		public bool GetFloat( string _name, out float _value ) { return m_values.TryGetValue( _name, out _value ); }
	}
}
