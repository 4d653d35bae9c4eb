/// <summary>
/// A banquet invitation from a friend, as PartyDataFromServer keeps them by letter index
/// (partyLetterDir); no file reads one's fields yet.
/// </summary>
public class InviteLetter
{
}
