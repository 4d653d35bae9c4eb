/// <summary>
/// Ten field positions, 0 to 9; max, 10, equals their count.
/// </summary>
public enum EEmail
{
	MailID,
	RoleID,
	SendID,
	RoleName,
	HeadID,
	Gift,
	Message,
	Islook,
	MailTime,
	msgType,
	max
}
