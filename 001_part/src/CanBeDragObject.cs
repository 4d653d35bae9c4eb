using UnityEngine;

/// <summary>
/// A scene object that takes touches: ProcessInput3D broadcasts OnPressed, OnDragByRay, OnClick and
/// OnRelease with the touch's InputInfo to the object hit. The base ignores them; a draggable piece
/// (MoveItem) overrides the ones it reacts to.
/// </summary>
public class CanBeDragObject : MonoBehaviour
{
    public virtual void OnPressed(InputInfo inputInfo)
    {
    }

    public virtual void OnClick(InputInfo inputInfo)
    {
    }

    public virtual void OnDragByRay(InputInfo inputInfo)
    {
    }

    public virtual void OnRelease(InputInfo inputInfo)
    {
    }
}
