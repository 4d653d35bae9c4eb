/// <summary>
/// One recipe's pieces (Resources/Data/Piece.json). Id is the recipe's ID in the recipe table,
/// which a piece item's AttributeId names; Restaurant is the restaurant whose piece screen lists
/// it; NeedNum is how many pieces combine into the recipe and Star the recipe's stars.
/// </summary>
public class PieceData
{
    public int Id;
    public int Restaurant;
    public int NeedNum;
    public int Star;
}
