// The start: does the engine's part and no more. Builds the scene as the engine's scene loader
// would, wakes it, then runs the frames that each typed command asks for:
//   wait S | left S | right S | space | f | <any other key> | look
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
	/// <summary>
	/// Turns an angle from the +x axis and a distance from the world centre at the origin into a
	/// point; At( 90, 10.5f ) gives about (0, 10.5), straight above the centre.
	/// </summary>
	static Vector3 At( float _degrees, float _radius )
	{
		double r = _degrees * Math.PI / 180;
		return new Vector3( ( float )Math.Cos( r ) * _radius, ( float )Math.Sin( r ) * _radius );
	}

	static GameObject Make( string _name, string _tag, Vector3 _position, GameObject _parent = null )
	{
		GameObject g = new GameObject( _name ) { tag = _tag };
		// The parent is set before the position, so the position given is the world position
		// whether or not there is a parent.
		if ( _parent != null ) g.transform.parent = _parent.transform;
		g.transform.position = _position;
		return g;
	}

	static Collider2D Circle( GameObject _object, float _radius, bool _trigger )
	{
		Collider2D c = _object.AddComponent<Collider2D>();
		c.radius = _radius;
		c.isTrigger = _trigger;
		return c;
	}

	/// <summary>
	/// Sets a serialized field, private ones of base classes included, as the scene loader does.
	/// </summary>
	static void Set( object _target, string _field, object _value )
	{
		// Walks from the object's own type up through its bases, because GetField with
		// DeclaredOnly does not see a base class's private fields; the loop has no end test, so
		// the field must be declared somewhere in that chain.
		for ( Type t = _target.GetType(); ; t = t.BaseType )
		{
			FieldInfo f = t.GetField( _field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			if ( f != null ) { f.SetValue( _target, _value ); return; }
		}
	}

	/// <summary>
	/// Builds a carryable prefab: a solid radius .3 body with a Rigidbody2D, the item script, and a
	/// child Reach trigger of radius .8 with a CarryTrigger; Engine.Prefab keeps the whole thing
	/// out of the scene, so only its copies take part.
	/// </summary>
	static T Item<T>( string _name, ItemType _type ) where T : Carryable, new()
	{
		GameObject g = Make( _name, "Untagged", Vector3.zero );
		Circle( g, .3f, false );
		g.AddComponent<Rigidbody2D>();
		T item = g.AddComponent<T>();
		Set( item, "m_type", _type );
		Set( item, "m_carryOffset", new Vector2( 0, 1 ) );
		GameObject reach = Make( "Reach", "Untagged", Vector3.zero, g );
		Circle( reach, .8f, true );
		reach.AddComponent<CarryTrigger>();
		Engine.Prefab( g );
		return item;
	}

	static void Main()
	{
		// Invariant culture, so float.Parse reads the seconds with a dot as the decimal mark, and
		// the numbers that Look writes use one too, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		GameObject world = Make( "World", "World", Vector3.zero );
		// The solid radius-10 circle is the ground, since the object has no Rigidbody2D; the
		// radius-14 trigger is the reach of the effector below, whose negative force pulls bodies
		// toward the centre.
		Circle( world, 10, false );
		Circle( world, 14, true );
		world.AddComponent<PointEffector2D>().forceMagnitude = -20;
		DisasterEarthquake earthquake = world.AddComponent<DisasterEarthquake>();
		earthquake.m_type = DisasterType.Earthquake;

		// Radius 10.5 with a radius .5 circle puts the player exactly on the radius-10 ground;
		// PlayerController takes this as its ground distance, so the player counts as in the air
		// beyond 10.55.
		GameObject player = Make( "Player", "Player", At( 90, 10.5f ) );
		Circle( player, .5f, false );
		Rigidbody2D playerBody = player.AddComponent<Rigidbody2D>();
		player.AddComponent<PlayerController>();
		player.AddComponent<KeyboardInput>();
		Make( "CameraTarget", "CameraTarget", At( 90, 11.5f ), player );

		GameObject camera = Make( "Camera", "MainCamera", new Vector3( 0, 0, -10 ) );
		camera.AddComponent<Camera>().orthographicSize = 14;
		camera.AddComponent<CameraFollowPlayer>().m_playerRB = playerBody;
		camera.AddComponent<AudioSource>();
		camera.AddComponent<AudioFX>();

		GameObject orbit = Make( "Orbit", "Untagged", Vector3.zero );
		orbit.AddComponent<Orbit>();
		// Sun and Moon lie opposite each other at radius 16 as children of Orbit, which turns
		// them; a quarter turn takes the Sun from 0 degrees to the EndOfDay marker at 90, and
		// their radius-1 triggers touch once the centres are under 2 apart.
		Circle( Make( "Sun", "Sun", At( 0, 16 ), orbit ), 1, true );
		Circle( Make( "Moon", "Moon", At( 180, 16 ), orbit ), 1, true );

		Make( "Temple", "Untagged", At( 90, 10 ) ).AddComponent<Temple>();
		GameObject endOfDay = Make( "EndOfDay", "Untagged", At( 90, 16 ) );
		Circle( endOfDay, 1, true );
		endOfDay.AddComponent<EndOfDay>();

		foreach ( Altar.AltarTypes type in Enum.GetValues( typeof( Altar.AltarTypes ) ) )
		{
			// Each altar type n sits on the surface at 108 + 18n degrees, so values 0, 1 and 2
			// give 108, 126 and 144, spread leftward from the temple at 90; the object's name
			// comes from the enum's name.
			GameObject altar = Make( type + " Altar", "Untagged", At( 108 + 18 * ( int )type, 10 ) );
			Circle( altar, 1, true );
			altar.AddComponent<Altar>().m_type = type;
		}

		// Field at 70 degrees and Lagoon at 170 each get a prefab item to hand out: Corn for the
		// field, Fish for the lagoon.
		GameObject field = Make( "Field", "Untagged", At( 70, 10 ) );
		Circle( field, 1, true );
		field.AddComponent<Dropable_Field>().m_ItemToDrop = Item<Carryable>( "Corn", ItemType.Corn );
		GameObject lagoon = Make( "Lagoon", "Untagged", At( 170, 10 ) );
		Circle( lagoon, 1, true );
		lagoon.AddComponent<Dropable_Lagoon>().m_ItemToDrop = Item<Carryable>( "Fish", ItemType.Fish );

		FollowerSpawner spawner = Make( "FollowerSpawner", "Untagged", Vector3.zero ).AddComponent<FollowerSpawner>();
		spawner.m_followerPrefab = Item<Follower>( "Follower", ItemType.Follower ).gameObject;
		spawner.m_spawnPos = At( 80, 10.8f );

		Make( "DisasterManager", "Untagged", Vector3.zero ).AddComponent<DisasterManager>();

		// The storm and eruption objects are built as prefabs and handed to GameState; the
		// lightning sprite starts fully transparent.
		GameObject storm = Make( "Storm", "Untagged", Vector3.zero );
		DisasterStorm stormEffect = storm.AddComponent<DisasterStorm>();
		stormEffect.m_type = DisasterType.Storm;
		stormEffect.m_lightningSprite = storm.AddComponent<SpriteRenderer>();
		stormEffect.m_lightningSprite.color = new Color( 1, 1, 1, 0 );
		Engine.Prefab( storm );
		GameObject eruption = Make( "Eruption", "Untagged", Vector3.zero );
		eruption.AddComponent<DisasterVolcano>().m_type = DisasterType.Volcano;
		Engine.Prefab( eruption );

		GameState state = Make( "GameState", "Untagged", Vector3.zero ).AddComponent<GameState>();
		Set( state, "m_earthquake", earthquake );
		Set( state, "m_stormPrefab", storm );
		Set( state, "m_volcanoEffect", eruption );
		Make( "Volcano", "Volcano", At( 220, 10 ) );

		GameObject prompt = Make( "Prompt", "Untagged", Vector3.zero );
		prompt.AddComponent<FNotification>();
		Make( "F Prompt", "Action_Notification", Vector3.zero, prompt );

		GameObject title = Make( "Title", "Untagged", Vector3.zero );
		Text titleText = title.AddComponent<Text>();
		titleText.text = "Press any key";
		titleText.color = new Color( 1, 1, 1, 1 );
		title.AddComponent<FadeTextOnGameStart>();
		GameObject messages = Make( "Messages", "Untagged", Vector3.zero );
		messages.AddComponent<Text>().color = new Color( 1, 1, 1, 1 );
		messages.AddComponent<MessageQueue>();

		// The mixer is kept here so that Look can read the volumes that DayNightEffect sets on it.
		AudioMixer mixer = new AudioMixer();
		Make( "DayNight", "Untagged", Vector3.zero ).AddComponent<DayNightEffect>().m_audioMixer = mixer;

		// Wake comes after the whole scene is built: components added before it get no Awake of
		// their own, and Wake then sends Awake to the live objects in creation order.
		Engine.Wake();

		string line;
		while ( ( line = Console.ReadLine() ) != null )
		{
			// A line is a command word and an optional number of seconds: wait 2 runs 120 frames
			// with no key, left 0.5 holds the left arrow for 30, and space, f or any other word is
			// pressed for a single frame. A missing number gives 0, which still runs one frame; a
			// number that does not parse throws and ends the program.
			string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			if ( words.Length == 0 ) continue;
			float seconds = words.Length > 1 ? float.Parse( words[ 1 ] ) : 0;
			switch ( words[ 0 ] )
			{
				// look writes the state without running a frame.
				case "look": Look( mixer ); break;
				case "wait": Engine.Run( seconds, null ); break;
				case "left": case "right": Engine.Run( seconds, words[ 0 ] ); break;
				default: Engine.Run( 0, words[ 0 ] ); break;
			}
		}
	}

	static string Show( Color _c )
	{
		return string.Format( "({0:F2}, {1:F2}, {2:F2}, {3:F2})", _c.r, _c.g, _c.b, _c.a );
	}

	static void Look( AudioMixer _mixer )
	{
		// Only live objects are listed, so prefabs and their children do not appear; angles come
		// back between 0 and 360.
		foreach ( Transform t in Object.FindObjectsOfType<Transform>() )
			Console.WriteLine( "{0} at ({1:F2}, {2:F2}) angle {3:F1}", t.name, t.position.x, t.position.y, t.eulerAngles.z );
		Console.WriteLine( "Camera size {0:F2}", Camera.main.orthographicSize );
		foreach ( Text t in Object.FindObjectsOfType<Text>() )
			Console.WriteLine( "Text {0}: \"{1}\" {2}", t.name, t.text, Show( t.color ) );
		foreach ( SpriteRenderer s in Object.FindObjectsOfType<SpriteRenderer>() )
			Console.WriteLine( "Sprite {0}: {1}", s.name, Show( s.color ) );
		float day, night;
		// GetFloat fails for a name never set, so this prints Mixer unset until both volumes have
		// been set.
		if ( _mixer.GetFloat( "DayVolume", out day ) && _mixer.GetFloat( "NightVolume", out night ) )
			Console.WriteLine( "Mixer DayVolume {0:F2} NightVolume {1:F2}", day, night );
		else
			Console.WriteLine( "Mixer unset" );
	}
}
