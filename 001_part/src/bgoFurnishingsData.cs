/// <summary>
/// An item placed on the restaurant's floor: its cell (x, y), its facing and whether it was
/// placed in this decorating session.
/// </summary>
public class bgoFurnishingsData : bgoItemData
{
    public bgoFurnishingsData()
    {
    }

    public bgoFurnishingsData(bgoItemNew InItem, int InItemID, int InTempID, int InX, int InY, MyDirection InDirection, bool InIsNew = false)
        : base(InItem, InItemID, InTempID)
    {
        x = InX;
        y = InY;
        Direction = InDirection;
        IsNew = InIsNew;
    }

    public bgoFurnishingsData(bgoItemNew InItem, int InTempID, int InX, int InY, MyDirection InDirection, bool InIsNew = false)
        : base(InItem, InTempID)
    {
        x = InX;
        y = InY;
        Direction = InDirection;
        IsNew = InIsNew;
    }

    public int x { get; set; }

    public int y { get; set; }

    public MyDirection Direction { get; set; }

    public bool IsNew { get; set; }

    /// <summary>
    /// A field-by-field copy; HostItem is shared with the original.
    /// </summary>
    public bgoFurnishingsData Clone()
    {
        bgoFurnishingsData copy = new bgoFurnishingsData();
        copy.HostItem = HostItem;
        copy.ItemID = ItemID;
        copy.TempID = TempID;
        copy.x = x;
        copy.y = y;
        copy.Direction = Direction;
        copy.IsNew = IsNew;
        return copy;
    }
}
