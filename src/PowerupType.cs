/// <summary>
/// Powerup kinds numbered from one, so zero is not a defined member.
/// </summary>
public enum PowerupType
{
	Boost = 1,
	Magnet = 2,
	Shield = 3,
	Stunt = 4
}
