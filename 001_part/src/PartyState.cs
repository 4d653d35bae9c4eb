/// <summary>
/// A banquet's state on the party screen: not yet unlocked, ready to open, running, cooling down.
/// </summary>
public enum PartyState
{
	Limited,
	CanOpen,
	Openning,
	CD
}
