using UnityEngine;

/// <summary>
/// Marks the decorate screen's goods panel (FurnitureGoods) that dragged goods are dropped from;
/// the drag items (ExampleDragDropItem2.dip) keep a reference to it.
/// </summary>
public class DecorateInputProcess : MonoBehaviour
{
}
