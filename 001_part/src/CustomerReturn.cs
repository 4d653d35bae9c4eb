using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the map hands a customer group: one path per member, the roads they came by, and the
/// table and seats it got (tableId -1: restaurant full, -2: no tables).
/// </summary>
public class CustomerReturn
{
    public int[] roadList;
    public List<List<Vector3>> path;
    public int tableId;
    public List<int> seatId;
    public List<Transform> dishAnchorTf;
    public List<Transform> seatTf;
}
