/// <summary>
/// Facing of a furnishing on the map. The unturned facing is 0: the decorate screens call it up,
/// the map and the tables call it right; both mark the same cells. left is the piece turned by -90°.
/// Seat facings 2 and 3 (bgoItemNew.GetSeatInfor) are cast values of this enum.
/// </summary>
public enum MyDirection
{
    right = 0,
    up = 0,
    left = 1,
}
