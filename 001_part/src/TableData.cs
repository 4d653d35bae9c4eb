/// <summary>
/// One row of the furnishing table (Resources/Data/Table.json), keyed by the item's AttributeId.
/// TypeId: 1 table, 2 decoration, 3 kitchen, 4 cashier counter, 5 floor, 6 wall, 7 billboard,
/// 8 mural. Width and Length are the cells it covers; the Add* values are what it adds to the
/// restaurant's grade.
/// </summary>
public class TableData
{
    public const int TABLE_SEAT_NUM_ONE = 1;
    public const int TABLE_SEAT_NUM_TWO = 2;
    public const int TABLE_SEAT_NUM_FOUR = 4;

    public const int TABLE_SEAT_INDEX_ONE = 0;
    public const int TABLE_SEAT_INDEX_TWO = 1;
    public const int TABLE_SEAT_INDEX_THREE = 2;
    public const int TABLE_SEAT_INDEX_FOUR = 3;

    public int ID;
    public int TypeId;
    public int Width;
    public int Length;
    public int AddCookbookPrice;
    public int AddCustomNum;
    public int AddPleased;
    public int AddRelish;

    public TableData()
    {
    }

    /// <summary>
    /// A copy of InSource; all zero when InSource is null.
    /// </summary>
    public TableData(TableData InSource)
    {
        if (InSource != null)
        {
            ID = InSource.ID;
            TypeId = InSource.TypeId;
            Width = InSource.Width;
            Length = InSource.Length;
            AddCookbookPrice = InSource.AddCookbookPrice;
            AddCustomNum = InSource.AddCustomNum;
            AddPleased = InSource.AddPleased;
            AddRelish = InSource.AddRelish;
        }
    }
}
