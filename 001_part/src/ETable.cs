/// <summary>
/// Positions in a depot item's server array, as DepotNetDataDAO reads it: item ID 0, role ID 1,
/// count 2 (the same array that EDepot reads); max is the length.
/// </summary>
public enum ETable
{
	m_ItemID,
	m_RoleID,
	m_CurrentNum,
	max
}
