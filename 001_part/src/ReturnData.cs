using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A walk the map hands a person: the world points to walk, where to look on arrival, and the map
/// point or anchors it belongs to.
/// </summary>
public class ReturnData
{
    public List<Vector3> path;
    public Vector3 lookAtVector3;
    /// <summary>The stove taken by a cook (handed back through ReturnZaoTaiPosition).</summary>
    public MapPoint mapPoint;
    /// <summary>The serving-hatch anchor a cook puts the dish on.</summary>
    public Transform positionTf;
    /// <summary>The serving-hatch slot index.</summary>
    public int index;
    /// <summary>The serving-hatch anchors a waiter takes dishes from.</summary>
    public Transform[] positionArray;
}
