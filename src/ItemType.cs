/// <summary>
/// What a Carryable is; Prayer is what an altar records when nothing is carried.
/// </summary>
public enum ItemType
{
	Prayer,
	Corn,
	Fish,
	Follower
}
