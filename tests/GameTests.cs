/*
 * Runs the built Example.dll as a child process, types a script into it one command per line, and
 * checks what it printed. Play returns the whole output and Looks cuts it at each "World at" dump.
 * At and Number pull coordinates or labelled values out of one piece with regexes. Height, Degrees
 * and Distance turn those coordinates into a radius, an angle and a separation around the origin,
 * where the ground circle sits. Each test asserts on substrings, counts or ranges of these
 * numbers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Each test types a script into the built example and reads what it printed. The scene: player at
// 90 degrees; altars Prayer 108, Dance 126, Sacrifice 144 (0.8 s left apiece); field 70 (0.9 s
// right); lagoon 170; follower spawn 80.
public class GameTests
{
	/// <summary>
	/// Walks right 0.9 s to the field at 70, takes its corn with f, waits 1.5 s while it lands in
	/// reach, then picks it up with a second f.
	/// </summary>
	const string CornInHands = "space; right 0.9; f; wait 1.5; f";

	/// <summary>
	/// Each "; " becomes a newline so every command is one input line, and the trailing newline
	/// ends the last command.
	/// </summary>
	static string Play( string _script )
	{
		var info = new ProcessStartInfo( "dotnet", Path.Combine( AppContext.BaseDirectory, "Example.dll" ) )
			{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		using Process p = Process.Start( info );
		// Stderr is read asynchronously before stdout is drained, so neither redirected pipe can
		// fill up and stall the child.
		var errors = p.StandardError.ReadToEndAsync();
		p.StandardInput.Write( _script.Replace( "; ", "\n" ) + "\n" );
		// Closing stdin ends the script, which lets the game finish and ReadToEnd return.
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		// Any text on stderr fails the test that called Play.
		Assert.Equal( "", errors.Result );
		return output;
	}

	// [0] is what came before the first look, [k] look k and what followed it.
	static string[] Looks( string _output ) { return _output.Split( "World at" ); }

	/// <summary>
	/// Only the first "Name at (x, y) angle a" in the text is used, and the result is [x, y,
	/// angle]; with no match the empty groups make float.Parse throw.
	/// </summary>
	static float[] At( string _look, string _name )
	{
		Match m = Regex.Match( _look, Regex.Escape( _name ) + @" at \((\S+), (\S+)\) angle (\S+)" );
		return new[] { 1, 2, 3 }.Select( i => float.Parse( m.Groups[ i ].Value ) ).ToArray();
	}

	/// <summary>
	/// The label is a regex pattern, so callers escape parentheses; the first number after the
	/// label and a space is returned.
	/// </summary>
	static float Number( string _look, string _label ) { return float.Parse( Regex.Match( _look, _label + @" ([-\d.]+)" ).Groups[ 1 ].Value ); }
	/// <summary>
	/// The radius from the origin: a player standing at (0, 10.50) gives 10.5, the ground height
	/// used throughout.
	/// </summary>
	static float Height( float[] _at ) { return MathF.Sqrt( _at[ 0 ] * _at[ 0 ] + _at[ 1 ] * _at[ 1 ] ); }
	/// <summary>
	/// Atan2 turned into degrees, so (0, 10.50) gives 90, the player's starting angle.
	/// </summary>
	static float Degrees( float[] _at ) { return MathF.Atan2( _at[ 1 ], _at[ 0 ] ) * 180 / MathF.PI; }
	static float Distance( float[] _a, float[] _b ) { return Height( new[] { _a[ 0 ] - _b[ 0 ], _a[ 1 ] - _b[ 1 ] } ); }
	/// <summary>
	/// Counts literal occurrences, not regex matches.
	/// </summary>
	static int Count( string _output, string _text ) { return Regex.Matches( _output, Regex.Escape( _text ) ).Count; }

	[Fact]
	public void FirstKeyStartsTheGameOnce()
	{
		// looks[1] comes before any key, looks[2] 0.25 s after the first space, looks[3] 1.25 s
		// after it, and looks[4] 6 s after the second space.
		string[] looks = Looks( Play( "wait 1; look; space; wait 0.25; look; wait 1; look; space; wait 6; look" ) );
		Assert.Contains( "Sun at (16.00, 0.00)", looks[ 1 ] );
		Assert.DoesNotContain( "DAY ENDED", looks[ 0 ] );
		// Skips the three tokens after the title's opening parenthesis and reads the fourth value,
		// which should be between 0.3 and 0.7 a quarter second in.
		Assert.InRange( Number( looks[ 2 ], @"Title: ""Press any key"" \(\S+ \S+ \S+" ), .3f, .7f );
		Assert.DoesNotContain( "Title", looks[ 3 ] );
		Assert.DoesNotContain( "Sun at (16.00, 0.00)", looks[ 3 ] );
		// Exactly one "DAY ENDED 0, 2" over the whole run, so the second space does not start the
		// game again.
		Assert.Equal( 1, Count( string.Concat( looks ), "DAY ENDED 0, 2" ) );
		Assert.InRange( Number( looks[ 4 ], "Camera size" ), 4f, 4.1f );
		Assert.InRange( Distance( At( looks[ 4 ], "Camera" ), At( looks[ 4 ], "CameraTarget" ) ), 0, .05f );
	}

	[Fact]
	public void ArrowsWalkAndSpaceJumpsWhileTheCameraFollows()
	{
		string[] looks = Looks( Play( "space; wait 3; right 1; look; wait 5; look; left 1.8; space; wait 0.2; look; wait 1; look" ) );
		float[] player = At( looks[ 1 ], "Player" );
		// Walking right lowers the angle by about 22 degrees a second: 90 − 22 ≈ 68. The rotation
		// of about 339 matches 68 − 90 wrapped into 0 to 360.
		Assert.InRange( Degrees( player ), 66, 70 );
		Assert.InRange( player[ 2 ], 337, 341 );
		Assert.InRange( At( looks[ 1 ], "Camera" )[ 2 ], 335, 341 );
		// The camera zooms out to between 5 and 8 while the player walks, then settles back to
		// about 4 after 5 s of rest.
		Assert.InRange( Number( looks[ 1 ], "Camera size" ), 5, 8 );
		Assert.InRange( Number( looks[ 2 ], "Camera size" ), 4, 4.2f );
		// 0.2 s into the jump the player is above the 10.5 ground and has no F prompt; after
		// landing both come back.
		Assert.True( Height( At( looks[ 3 ], "Player" ) ) > 10.7f );
		Assert.DoesNotContain( "F Prompt", looks[ 3 ] );
		Assert.InRange( Height( At( looks[ 4 ], "Player" ) ), 10.45f, 10.55f );
		Assert.Contains( "F Prompt", looks[ 4 ] );
	}

	[Fact]
	public void ActionKeyPicksUpTheItemInReach()
	{
		string output = Play( CornInHands + "; left 0.5; look" );
		Assert.Contains( "Found new nearby item: Corn\nsound: Pickup\ntext: Picked up 1 Corn (F to drop)", output );
		// A carried item stays about one unit from the player, at radius 11.5, one unit above the
		// ground.
		Assert.InRange( Distance( At( output, "Corn" ), At( output, "Player" ) ), .95f, 1.05f );
		Assert.InRange( Height( At( output, "Corn" ) ), 11.45f, 11.55f );
	}

	[Fact]
	public void ActionKeyThrowsTheHeldItemOutAndItComesDown()
	{
		string output = Play( CornInHands + "; left 0.5; f; wait 0.1; look; wait 1.5; look; f" );
		// 0.1 s after the throw the corn is above 11.7; 1.5 s later it rests near 10.3. The final
		// f picks it up again, so there are two pickups.
		Assert.True( Height( At( Looks( output )[ 1 ], "Corn" ) ) > 11.7f );
		Assert.InRange( Height( At( Looks( output )[ 2 ], "Corn" ) ), 10.25f, 10.35f );
		Assert.Equal( 2, Count( output, "Found new nearby item: Corn" ) );
		Assert.Equal( 2, Count( output, "sound: Pickup" ) );
	}

	[Fact]
	public void FieldAndLagoonGiveTheirItemIntoReach()
	{
		// From the field at 70, walking left 4.6 s at about 22 degrees a second reaches about 171,
		// by the lagoon at 170.
		string[] looks = Looks( Play( "space; right 0.9; f; wait 1.5; look; left 4.6; f; wait 1.5; look" ) );
		Assert.Contains( "sound: Corn", looks[ 0 ] );
		Assert.InRange( Distance( At( looks[ 1 ], "Corn" ), At( looks[ 1 ], "Player" ) ), 0, 1.3f );
		Assert.Contains( "sound: Fish\nFound new nearby item: Fish", looks[ 1 ] );
		Assert.InRange( Distance( At( looks[ 2 ], "Fish" ), At( looks[ 2 ], "Player" ) ), 0, 1.3f );
	}

	[Fact]
	public void ActionKeyTakesTheItemBeforeTheAltarAndTheAltarBeforeADrop()
	{
		// The corn is dropped just short of the Prayer altar, then both are in reach.
		string output = Play( CornInHands + "; left 1.3; f; wait 1.5; left 0.2; f; f" );
		// Splits the output at the second pickup: the first f with both in reach takes the corn,
		// and only the next f uses the altar.
		int secondPickup = output.LastIndexOf( "sound: Pickup" );
		Assert.Equal( 2, Count( output, "sound: Pickup" ) );
		Assert.DoesNotContain( "Solo Prayer", output.Substring( 0, secondPickup ) );
		Assert.Contains( "sound: Altar Placement\nsound: Solo Prayer", output.Substring( secondPickup ) );
	}

	[Fact]
	public void LeavingOneItemsReachKeepsTheOtherAndPickingUpDropsTheHeldOne()
	{
		// Corn dropped at 157, fish from the lagoon at 170; walking right meets the corn first.
		string output = Play( CornInHands + "; left 4; f; wait 1.5; left 0.6; f; wait 1.5; right 0.5; f; left 0.5; wait 1; f; wait 1.5; look" );
		// The corn is picked up twice and the fish once; the held fish stays in reach, and the
		// corn lies on the ground near 10.3.
		Assert.Equal( 2, Count( output, "text: Picked up 1 Corn" ) );
		Assert.Equal( 1, Count( output, "text: Picked up 1 Fish" ) );
		Assert.InRange( Distance( At( Looks( output )[ 1 ], "Fish" ), At( Looks( output )[ 1 ], "Player" ) ), .95f, 1.05f );
		Assert.InRange( Height( At( Looks( output )[ 1 ], "Corn" ) ), 10.25f, 10.35f );
	}

	[Fact]
	public void FieldGivesOnceADayAndAgainAfterTheDayEnds()
	{
		string output = Play( CornInHands + "; right 0.5; f; wait 1.5; left 0.5; f; wait 2; f; wait 35; right 0.5; left 0.5; f" );
		// days[0] is before the first "DAY ENDED"; each later piece is one day, and each day
		// should hold exactly one corn sound.
		string[] days = output.Split( "DAY ENDED" );
		Assert.Equal( 1, Count( days[ 1 ], "sound: Corn" ) );
		Assert.Equal( 1, Count( days[ 2 ], "sound: Corn" ) );
	}

	[Fact]
	public void AnOfferingIsUsedUpAndEndsTheDayEarly()
	{
		// 1.7 s left of the field at 70 is about 107.5, at the Prayer altar at 108, where f places
		// the corn.
		string[] looks = Looks( Play( CornInHands + "; left 1.7; f; wait 1; look; wait 15" ) );
		Assert.Contains( "sound: Altar Placement\nsound: Solo Prayer", looks[ 0 ] );
		Assert.DoesNotContain( "Corn at", looks[ 1 ] );
		Assert.Contains( "sound: Hammer, Chisel and Cheering\nDAY ENDED 1, 2", looks[ 1 ] );
	}

	[Fact]
	public void TheSunEndsTheDay()
	{
		// 29 s after the start the sun ends the day. The player is put back at 90 degrees and the
		// camera sits on EndOfDay, zoomed out. Six seconds later the camera is back on its target,
		// and 0.3 s right of 90 reaches the follower near 80.
		string[] looks = Looks( Play( "space; wait 29; left 0.5; look; wait 6; look; right 0.3; f" ) );
		Assert.Contains( "DAY ENDED 0, 2\nsound: Volcano", looks[ 0 ] );
		Assert.Contains( "Player at (0.00, 10.50)", looks[ 1 ] );
		Assert.InRange( Distance( At( looks[ 1 ], "Camera" ), At( looks[ 1 ], "EndOfDay" ) ), 0, .1f );
		Assert.InRange( Number( looks[ 1 ], "Camera size" ), 7, 9 );
		Assert.Contains( "DAY ENDED 0, 2", looks[ 1 ] );
		Assert.InRange( Distance( At( looks[ 2 ], "Camera" ), At( looks[ 2 ], "CameraTarget" ) ), 0, .1f );
		Assert.True( Number( looks[ 2 ], "Camera size" ) < Number( looks[ 1 ], "Camera size" ) );
		Assert.InRange( Degrees( At( looks[ 2 ], "Follower(Clone)" ) ), 79, 81 );
		Assert.Contains( "Found new nearby item: Follower(Clone)\nsound: Pickup\nsound: Grumble", looks[ 2 ] );
	}

	[Fact]
	public void AnEarthquakeFromLayerTwoIsStoppedByTheDance()
	{
		// Ten looks half a second apart sample the world while it shakes.
		string shaking = string.Concat( Enumerable.Repeat( "; wait 0.5; look", 10 ) );
		string[] days = Play( "space; left 0.8; f; wait 16; f; wait 50; f" + shaking + "; left 0.8; f; wait 30" ).Split( "DAY ENDED" );
		Assert.StartsWith( " 1, 2", days[ 2 ] );
		Assert.DoesNotContain( "Spawn earthquake", days[ 2 ] );
		Assert.Contains( "text: An earthquake began...", days[ 3 ] );
		// The prayer answers no disaster under way: the world shakes on and the day goes on.
		Assert.Contains( "sound: Solo Prayer", days[ 3 ] );
		// At least one look after the quake began shows the world away from the origin.
		Assert.Contains( Looks( days[ 3 ] ).Skip( 1 ), l => !l.StartsWith( " (0.00, 0.00)" ) && !l.StartsWith( " (-0.00" ) );
		Assert.Contains( "sound: Dance", days[ 3 ] );
		Assert.Contains( "text: The earthquake stopped...", days[ 3 ] );
		Assert.StartsWith( " 3, 2\nDisasterManager:: Spawn earthquake", days[ 4 ] );
	}

	[Fact]
	public void AStormFromLayerFourAndAVolcanoFromFiveStartWithTheirEffects()
	{
		// A hundred looks 0.02 s apart sample two seconds of effects.
		string flashes = string.Concat( Enumerable.Repeat( "; wait 0.02; look", 100 ) );
		string[] days = Play( "space; left 1.65; f; wait 14; f; wait 31; f; wait 31; f; wait 41" + flashes + "; right 0.8; f; left 0.8; f; wait 45" + flashes + flashes + flashes ).Split( "DAY ENDED" );
		Assert.DoesNotContain( "A storm began...", string.Concat( days.Take( 5 ) ) );
		Assert.Contains( "A storm began...", days[ 5 ] );
		// The fourth value of the storm sprite's colour must be nonzero at least once: a digit
		// from 1 to 9 after "0.".
		Assert.Matches( @"Sprite Storm\(Clone\): \(1.00, 1.00, 1.00, 0.[0-9]*[1-9]", days[ 5 ] );
		Assert.Contains( "The storm ended...", days[ 5 ] );
		Assert.DoesNotContain( "The volcano began to erupt...", string.Concat( days.Take( 6 ) ) );
		Assert.Contains( "The volcano began to erupt...", days[ 6 ] );
		// The negative lookahead requires some Eruption(Clone) position other than (-7.66, -6.43).
		Assert.Matches( @"Eruption\(Clone\) at \((?!-7.66, -6.43)", days[ 6 ] );
	}

	[Fact]
	public void EachAltarAndTheTemplePlayTheirSounds()
	{
		// Each left 0.8 moves about 18 degrees, visiting the altars at 108, 126 and 144 in turn.
		string output = Play( "space; left 0.8; f; left 0.8; f; left 0.8; f; wait 20" );
		// Dropping "text:" lines leaves the sound lines adjacent, so their order can be checked as
		// one string.
		Assert.Contains( "sound: Solo Prayer\nsound: Dance\nsound: Scream\nsound: Hammer, Chisel and Cheering\nDAY ENDED 1, 2", Regex.Replace( output, "text: .*\n", "" ) );
	}

	[Fact]
	public void DayAndNightVolumesFollowTheSunAndMoon()
	{
		string[] looks = Looks( Play( "wait 1; look; space; wait 10; look; wait 20; look" ) );
		Assert.Contains( "Mixer unset", looks[ 1 ] );
		foreach ( string look in looks.Skip( 2 ) )
		{
			// Day volume rises linearly with the moon's distance: at 40 it is −80 + 30 × 75 / 30 =
			// −5. Night volume uses the sun and 55: at 40 it is −25.
			Assert.Equal( -80 + ( Distance( At( look, "Moon" ), At( look, "Player" ) ) - 10 ) * 75 / 30, Number( look, "DayVolume" ), .1 );
			Assert.Equal( -80 + ( Distance( At( look, "Sun" ), At( look, "Player" ) ) - 10 ) * 55 / 30, Number( look, "NightVolume" ), .1 );
		}
		Assert.NotEqual( Number( looks[ 2 ], "DayVolume" ), Number( looks[ 3 ], "DayVolume" ) );
	}

	[Fact]
	public void MessagesShowOneAfterAnotherForAFewSeconds()
	{
		// After picking the corn up again, looks[1] shows the message. Within 2 s an empty "text:"
		// line clears it, and 4 s later Messages is still empty.
		string[] looks = Looks( Play( CornInHands + "; left 0.5; f; wait 1.5; f; look; wait 2; look; wait 4; look" ) );
		Assert.Equal( 1, Count( looks[ 0 ], "text: Picked up 1 Corn (F to drop)" ) );
		Assert.Contains( "Messages: \"Picked up 1 Corn (F to drop)\"", looks[ 1 ] );
		Assert.Equal( 1, Count( looks[ 1 ], "text: Picked up 1 Corn (F to drop)" ) );
		Assert.Contains( "text: \n", looks[ 2 ] );
		Assert.Contains( "Messages: \"\"", looks[ 3 ] );
	}
}
