/// <summary>
/// A decoration placed on the restaurant's floor.
/// </summary>
public class bgoAdornmentData : bgoFurnishingsData
{
    public bgoAdornmentData(bgoItemNew InItem, int InItemID, int InTempID, int InX, int InY, MyDirection InDirection)
        : base(InItem, InItemID, InTempID, InX, InY, InDirection, false)
    {
    }
}
