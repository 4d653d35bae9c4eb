/// <summary>
/// One row of the item table (Resources/Data/Item.json). AttributeId names the row of the table
/// that the item type belongs to (Employee, CookBook, Table or, for a recipe piece, the recipe).
/// ItemType: 5 recipe, 6 seasoning, 8 prop, 9 recipe piece.
/// </summary>
public class ItemData
{
    public int ID;
    public string Name;
    public string Icon;
    public string Describe;
    public int ItemType;
    public int AttributeId;
}
