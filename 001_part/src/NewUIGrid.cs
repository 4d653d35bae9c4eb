/*
 * Extends NGUI's UIGrid with a Custom sorting mode that puts stocked, new depot items first.
 * GetChildList collects the direct children, drops inactive ones when hideInactive is set, and
 * sorts unless sorting is None or the arrangement is CellSnap. SortByCustom reads
 * DecorateFillGrid.singleton.depot, keyed by the number in each child's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewUIGrid : UIGrid
{
    public override List<Transform> GetChildList()
    {

        Transform myTrans = base.transform;
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (hideInactive == false || (t && NGUITools.GetActive(t.gameObject))) list.Add(t);
        }

        // Any mode without a named comparer here falls through to the virtual Sort(list).
        if (sorting != Sorting.None && arrangement != Arrangement.CellSnap)
        {
            if (sorting == Sorting.Alphabetic) list.Sort(UIGrid.SortByName);
            else if (sorting == Sorting.Horizontal) list.Sort(SortHorizontal);
            else if (sorting == Sorting.Vertical) list.Sort(SortVertical);
            else if(sorting == Sorting.Custom) list.Sort(SortByCustom);
            else Sort(list);
        }

        return list;
    }


    public static int SortByCustom(Transform a, Transform b)
    {
        // Child names must be integer text, because Convert.ToInt32 throws FormatException
        // otherwise.
        int ia = Convert.ToInt32(a.name), ib = Convert.ToInt32(b.name);

        bool a1 = false, b1 = false;      

        if(DecorateFillGrid.singleton.depot.ContainsKey(ia) && DecorateFillGrid.singleton.depot[ia].CurrentNum > 0 && DecorateFillGrid.singleton.depot[ia].IsNew)
        {
            a1 = true;
        }

        if (DecorateFillGrid.singleton.depot.ContainsKey(ib) && DecorateFillGrid.singleton.depot[ib].CurrentNum > 0 && DecorateFillGrid.singleton.depot[ib].IsNew)
        {
            b1 = true;
        }

        if( a1 && b1)
        {
            return (string.Compare(a.name, b.name));
        }
        else if( a1 && !b1)
        {
            return -1;
        }
        else if(!a1 && b1)
        {
            return 1;
        }

        // When neither child is both new and stocked, children with CurrentNum above 0 come before
        // the rest.
        bool a2 = false, b2 = false;

        if (DecorateFillGrid.singleton.depot.ContainsKey(ia) && DecorateFillGrid.singleton.depot[ia].CurrentNum > 0)
        {
            a2 = true;
        }

        if (DecorateFillGrid.singleton.depot.ContainsKey(ib) && DecorateFillGrid.singleton.depot[ib].CurrentNum > 0)
        {
            b2 = true;
        }

        if (a2 && !b2)
        {
            return -1;
        }
        else if (!a2 && b2)
        {
            return 1;
        }
        
        // Every remaining tie is ordered by name as strings, so "10" sorts before "9".
        if(a2 && b2)
        {
            return (string.Compare(a.name, b.name));
        }
        else
        {
            return (string.Compare(a.name, b.name));
        }

    }
}
