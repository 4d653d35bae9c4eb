using System.Collections.Generic;

/// <summary>
/// The seats of a restaurant's tables (bgoItemNew.AllDesk, keyed by table ItemID). A table's
/// CanSeated marks each seat free or taken and SeatLeft counts the free ones. A seating is handed
/// out as a list: the table ID first, then one seat index per guest.
/// </summary>
public class bgoFurnitureNew
{
    bgoItemNew hostItem;

    public bgoFurnitureNew(bgoItemNew InItem)
    {
        hostItem = InItem;
    }

    /// <summary>
    /// Frees every seat of every table.
    /// </summary>
    public void RestAllTable()
    {
        foreach (var kvp in hostItem.AllDesk)
        {
            bgoTableData table = kvp.Value;
            for (int i = 0; i < table.CanSeated.Length; i++)
            {
                table.CanSeated[i] = true;
            }
            table.SeatLeft = table.SeatNum;
        }
    }

    /// <summary>
    /// Null for a table the restaurant lacks.
    /// </summary>
    public bgoTableData GetTableInfor(int InTableId)
    {
        bgoTableData table;
        hostItem.AllDesk.TryGetValue(InTableId, out table);
        return table;
    }

    /// <summary>
    /// The most free seats one table has; -1 when the restaurant has no table.
    /// </summary>
    public int GetCurrentMaxSeatNum()
    {
        if (hostItem.AllDesk.Count == 0)
        {
            return -1;
        }
        int max = 0;
        foreach (var kvp in hostItem.AllDesk)
        {
            if (kvp.Value.SeatLeft > max)
            {
                max = kvp.Value.SeatLeft;
            }
        }
        return max;
    }

    /// <summary>
    /// The free seats of all tables together.
    /// </summary>
    public int GetCurrentSeatNum()
    {
        int num = 0;
        foreach (var kvp in hostItem.AllDesk)
        {
            num += kvp.Value.SeatLeft;
        }
        return num;
    }

    /// <summary>
    /// Seats InNum guests at the first table, smallest tables first, with that many free seats,
    /// taking its free seats in order. Null when no table has room.
    /// </summary>
    public List<int> SeatFinding(int InNum)
    {
        List<bgoTableData>[] bySize = { hostItem.SingleDesk, hostItem.DoubleDesk, hostItem.FourDesk };
        foreach (List<bgoTableData> tables in bySize)
        {
            foreach (bgoTableData table in tables)
            {
                if (table.SeatLeft >= InNum)
                {
                    return TakeSeats(table, InNum, false);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Seats InNum guests at a random table with that many free seats, on random free seats. Null
    /// when no table has room.
    /// </summary>
    public List<int> RandomSeatFinding(int InNum)
    {
        List<bgoTableData> candidates = new List<bgoTableData>();
        foreach (var kvp in hostItem.AllDesk)
        {
            if (kvp.Value.SeatLeft >= InNum)
            {
                candidates.Add(kvp.Value);
            }
        }
        if (candidates.Count == 0)
        {
            return null;
        }
        return TakeSeats(candidates[UnityEngine.Random.Range(0, candidates.Count)], InNum, true);
    }

    /// <summary>
    /// Frees the given seats of a table.
    /// </summary>
    public void ResetSeatNum(int InTableId, List<int> InSeatIds)
    {
        bgoTableData table = GetTableInfor(InTableId);
        if (table == null)
        {
            return;
        }
        foreach (int seat in InSeatIds)
        {
            if (seat >= 0 && seat < table.CanSeated.Length && !table.CanSeated[seat])
            {
                table.CanSeated[seat] = true;
                table.SeatLeft++;
            }
        }
    }

    List<int> TakeSeats(bgoTableData InTable, int InNum, bool InRandom)
    {
        List<int> free = new List<int>();
        for (int i = 0; i < InTable.CanSeated.Length; i++)
        {
            if (InTable.CanSeated[i])
            {
                free.Add(i);
            }
        }
        List<int> result = new List<int>();
        result.Add(InTable.ItemID);
        for (int n = 0; n < InNum; n++)
        {
            int pick = InRandom ? UnityEngine.Random.Range(0, free.Count) : 0;
            int seat = free[pick];
            free.RemoveAt(pick);
            InTable.CanSeated[seat] = false;
            result.Add(seat);
        }
        InTable.SeatLeft -= InNum;
        return result;
    }
}
