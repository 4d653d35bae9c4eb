// Stand-in for NGUI 3 (renderer, not rebuilt): drag and drop (UIDragDropItem, UIDragDropRoot, UIDragDropContainer).
// UIDragDropItem acts on the event messages OnPress, OnDragStart, OnDrag and OnDragEnd (sent by the host through
// UICamera.Notify), with the protected state and virtual hooks that scripts override; the surface a drag ends on is
// UICamera.hoveredObject.
using System;
using System.Collections;
using UnityEngine;

/// <summary>An object that can be dragged and dropped onto a UIDragDropContainer.</summary>
public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None, PressAndHold }

	public Restriction restriction = Restriction.None;
	public bool cloneOnDrag = false;
	/// <summary>Seconds to hold before a PressAndHold drag starts.</summary>
	public float pressAndHoldDelay = 1f;

	[NonSerialized] protected Transform mTrans;
	[NonSerialized] protected Transform mParent;
	[NonSerialized] protected Collider mCollider;
	[NonSerialized] protected Collider2D mCollider2D;
	[NonSerialized] protected UIButton mButton;
	[NonSerialized] protected UIRoot mRoot;
	[NonSerialized] protected UIGrid mGrid;
	[NonSerialized] protected UITable mTable;
	[NonSerialized] protected int mTouchID = int.MinValue;
	[NonSerialized] protected float mDragStartTime = 0f;
	[NonSerialized] protected UIDragScrollView mDragScrollView = null;
	[NonSerialized] protected bool mPressed = false;
	[NonSerialized] protected bool mDragging = false;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mCollider2D = GetComponent<Collider2D>();
		mButton = GetComponent<UIButton>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	protected void OnPress(bool isPressed)
	{
		if (isPressed) mDragStartTime = RealTime.time + pressAndHoldDelay;
		mPressed = isPressed;
	}

	protected virtual void Update()
	{
		if (restriction == Restriction.PressAndHold && mPressed && !mDragging && mDragStartTime < RealTime.time)
			StartDragging();
	}

	protected void OnDragStart()
	{
		if (!enabled || mTouchID != int.MinValue) return;
		if (restriction == Restriction.PressAndHold) return;
		StartDragging();
	}

	/// <summary>Starts dragging this object (or a clone of it, when cloneOnDrag).</summary>
	protected virtual void StartDragging()
	{
		if (mDragging) return;
		if (cloneOnDrag)
		{
			GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			clone.transform.localScale = transform.localScale;

			UIButtonColor bc = clone.GetComponent<UIButtonColor>();
			if (bc != null) bc.defaultColor = GetComponent<UIButtonColor>().defaultColor;

			UICamera.currentTouch.dragged = clone;

			UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
			item.mDragging = true;
			item.Start();
			item.OnDragDropStart();
		}
		else
		{
			mDragging = true;
			OnDragDropStart();
		}
	}

	protected void OnDrag(Vector2 delta)
	{
		if (!mDragging || !enabled || mTouchID != UICamera.currentTouchID) return;
		float adjustment = mRoot != null ? mRoot.pixelSizeAdjustment : 1f;
		OnDragDropMove(delta * adjustment);
	}

	protected virtual void OnDragEnd()
	{
		if (!enabled || mTouchID != UICamera.currentTouchID) return;
		StopDragging(UICamera.hoveredObject);
	}

	/// <summary>Ends the drag on the given surface.</summary>
	public void StopDragging(GameObject go)
	{
		if (mDragging)
		{
			mDragging = false;
			OnDragDropRelease(go);
		}
	}

	/// <summary>The drag starts: the item leaves its parent for the drag root.</summary>
	protected virtual void OnDragDropStart()
	{
		if (mDragScrollView != null) mDragScrollView.enabled = false;

		if (mButton != null) mButton.isEnabled = false;
		else if (mCollider != null) mCollider.enabled = false;
		else if (mCollider2D != null) mCollider2D.enabled = false;

		mTouchID = UICamera.currentTouchID;
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);

		if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;

		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null) tp.enabled = false;
		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null) sp.enabled = false;

		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = true;
	}

	/// <summary>The item moves with the pointer.</summary>
	protected virtual void OnDragDropMove(Vector2 delta)
	{
		mTrans.localPosition += (Vector3)delta;
	}

	/// <summary>The drag ends on surface: the item goes into the container under it, else back to its parent.</summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (!cloneOnDrag)
		{
			mTouchID = int.MinValue;

			if (mButton != null) mButton.isEnabled = true;
			else if (mCollider != null) mCollider.enabled = true;
			else if (mCollider2D != null) mCollider2D.enabled = true;

			UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
			if (container != null)
			{
				mTrans.parent = (container.reparentTarget != null) ? container.reparentTarget : container.transform;
				Vector3 pos = mTrans.localPosition;
				pos.z = 0f;
				mTrans.localPosition = pos;
			}
			else mTrans.parent = mParent;

			mParent = mTrans.parent;
			mGrid = NGUITools.FindInParents<UIGrid>(mParent);
			mTable = NGUITools.FindInParents<UITable>(mParent);

			if (mDragScrollView != null) StartCoroutine(EnableDragScrollView());

			NGUITools.MarkParentAsChanged(gameObject);
			if (mTable != null) mTable.repositionNow = true;
			if (mGrid != null) mGrid.repositionNow = true;

			OnDragDropEnd();
		}
		else NGUITools.Destroy(gameObject);
	}

	/// <summary>Called at the end of a drag that kept the item.</summary>
	protected virtual void OnDragDropEnd() { }

	/// <summary>Turns the drag scroll view back on a frame later.</summary>
	protected IEnumerator EnableDragScrollView()
	{
		yield return null;
		if (mDragScrollView != null) mDragScrollView.enabled = true;
	}
}

/// <summary>The object dragged items move under while dragged (the last enabled one).</summary>
public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;

	void OnEnable() { root = transform; }

	void OnDisable() { if (root == transform) root = null; }
}

/// <summary>A drop target: dropped items are put under reparentTarget (itself when none).</summary>
public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
