/// <summary>
/// Social actions; Sharing is 0, so an unset field reads as Sharing.
/// </summary>
public enum SocialType
{
	Sharing,
	Invite
}
