/// <summary>
/// Whether the player is on the way to a friend's restaurant through an invitation; VisitPlayer
/// clears it on the way home.
/// </summary>
public class InvitFriend
{
	public static InvitFriend singleton = new InvitFriend ();

	public bool WillGoFriendRestaurant;
}
