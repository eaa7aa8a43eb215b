/// <summary>
/// In the order of the altars that answer them: Prayer, Dance, Sacrifice.
/// </summary>
public enum DisasterType
{
	Storm,
	Earthquake,
	Volcano
}
