/// <summary>
/// An item a restaurant holds (furnishing, kitchen, counter, floor, wall...). ItemID is this
/// copy's own ID, TempID the item table ID of its kind; TableDataVar is that kind's furnishing row.
/// </summary>
public class bgoItemData
{
    public bgoItemData()
    {
    }

    public bgoItemData(bgoItemNew InItem, int InItemID, int InTempID)
    {
        HostItem = InItem;
        ItemID = InItemID;
        TempID = InTempID;
    }

    /// <summary>
    /// A new copy of kind InTempID, with an ItemID of its own.
    /// </summary>
    public bgoItemData(bgoItemNew InItem, int InTempID)
        : this(InItem, raltavioCommonFunction.Singleton.CalculateItemId(InTempID), InTempID)
    {
    }

    public bgoItemNew HostItem { get; set; }

    public int ItemID { get; set; }

    public int TempID { get; set; }

    /// <summary>
    /// Null when the item table or the furnishing table lacks the kind.
    /// </summary>
    public TableData TableDataVar
    {
        get { return TableDataManager.GetSinglenton().GetDataOfItem(TempID); }
    }
}
