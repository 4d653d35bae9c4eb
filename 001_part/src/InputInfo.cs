using UnityEngine;

/// <summary>
/// One touch on the 3D scene as ProcessInput3D reports it: where it went down and up, how far it
/// moved since the last frame, and what the ray from the press hit.
/// </summary>
public class InputInfo
{
    public Vector3 mouseDownPosition;
    public Vector3 mouseUpPosition;
    public Vector3 mouseDeltaDistance;
    public RaycastHit rayCastHit;
}
