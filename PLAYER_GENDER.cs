/// <summary>
/// Values of PlayerProfile.Gender.
/// </summary>
public class PLAYER_GENDER
{
	public const int MALE = 0;
	public const int FEMALE = 1;
}
