using UnityEngine;

/// <summary>
/// A list of names kept as an asset. Each role part's asset bundle holds one under "bonenames": the
/// bones its skinned mesh is bound to, in mesh order.
/// </summary>
public class StringHolder : ScriptableObject
{
    public string[] content;
}
