/// <summary>
/// A row of a table of names (NameManager): its ID; each table's row adds the name.
/// </summary>
public class NameRow
{
    public int ID;
}
