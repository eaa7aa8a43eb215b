/// <summary>
/// MessageKit message ids; every name that the scripts post or observe has its own.
/// </summary>
public static class MESSAGES
{
	public const int ALTAR_PLACEMENT_EFFECT = 1;
	public const int SOLO_PRAYER_EFFECT = 2;
	public const int CORN_EFFECT = 3;
	public const int FRUIT_EFFECT = 4;
	public const int GEM_EFFECT = 5;
	public const int FISH_EFFECT = 6;
	public const int TEMPLE_RUMBLE_EFFECT = 7;
	public const int TEMPLE_SUCCESS_EFFECT = 8;
	public const int DANCE_EFFECT = 9;
	public const int SCREAM_EFFECT = 10;
	public const int PICKUP_EFFECT = 11;
	public const int GRUMBLE_EFFECT = 12;

	public const int STORM_STOPPED = 20;
	public const int EARTHQUAKE_STOPPED = 21;
	public const int VOLCANO_STOPPED = 22;

	public const int DAY_ENDED = 30;
	public const int GAME_STARTED = 31;
	public const int PLAYER_IN_AIR = 32;
	public const int PLAYER_ON_GROUND = 33;
}
