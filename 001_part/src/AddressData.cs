/// <summary>
/// One banquet venue (Resources/Data/Address.json): its ID (1, 2, ... in order, as the friend's
/// banquetSkys weather list is read by ID minus one), name and picture sprite.
/// </summary>
public class AddressData
{
    public int ID;
    public string Name;
    public string Icon;
}
