/// <summary>
/// The recipe-piece screen's grid of recipe cards: one row, 180 apart (a card in list position i
/// sits at x = i * 180, which is how CookBookCpNew finds it again). SortBasedOnScrollMovement lays
/// the cards back into that row in the order they stand.
/// </summary>
public class GridLoop : UIBetterGrid
{
    public GridLoop()
    {
        arrangement = Arrangement.Horizontal;
        cellWidth = 180f;
        maxPerLine = 0;
    }
}
