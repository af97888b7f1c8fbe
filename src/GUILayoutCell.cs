using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of a GUILayouter: a fixed length, a share of the layouter's length (RelativeFixedSize,
/// FixedSizeValue being the share) or an equal part of what the other cells leave (Flexible). When
/// placed, the cell moves to its rectangle's centre and hands the rectangle to the objects it holds:
/// their ILayoutCellHandler parts and nested layouters.
/// </summary>
public class GUILayoutCell : MonoBehaviour
{
	[SerializeField] private GUILayoutCellType cellType;
	[SerializeField] private float fixedSizeValue;
	[SerializeField] private AnchorType anchor;
	[SerializeField] private List<GameObject> layoutHandlerObjects = new List<GameObject>();

	private Rect receivedRect;
	private float layoutSize;
	private Transform cachedTransform;

	public GUILayoutCellType CellType
	{
		get { return cellType; }
	}

	public float FixedSizeValue
	{
		get { return fixedSizeValue; }
		set { fixedSizeValue = value; }
	}

	/// <summary>
	/// The length the cell takes along its layouter. Setting it pins the cell to that fixed length.
	/// </summary>
	public float SizeValue
	{
		get { return cellType == GUILayoutCellType.FixedSize ? fixedSizeValue : layoutSize; }
		set
		{
			cellType = GUILayoutCellType.FixedSize;
			fixedSizeValue = value;
		}
	}

	/// <summary>
	/// The rectangle the layouter gave the cell last, in the layouter's space.
	/// </summary>
	public Rect ReceivedRect
	{
		get { return receivedRect; }
	}

	public List<GameObject> LayoutHandlerObjects
	{
		get { return layoutHandlerObjects; }
	}

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	public void Place(Rect rect, float size)
	{
		receivedRect = rect;
		layoutSize = size;
		CachedTransform.localPosition = new Vector3(rect.center.x, rect.center.y, CachedTransform.localPosition.z);

		Rect cellRect = new Rect(-rect.width * 0.5f, -rect.height * 0.5f, rect.width, rect.height);
		LayoutCellInfo info = new LayoutCellInfo(cellRect, anchor);
		for (int i = 0; i < layoutHandlerObjects.Count; i++)
		{
			GameObject handlerObject = layoutHandlerObjects[i];
			if (handlerObject == null)
			{
				continue;
			}
			ILayoutCellHandler[] handlers = handlerObject.GetComponents<ILayoutCellHandler>();
			for (int j = 0; j < handlers.Length; j++)
			{
				handlers[j].RepositionForCell(info);
			}
			GUILayouter layouter = handlerObject.GetComponent<GUILayouter>();
			if (layouter != null)
			{
				layouter.OccupiedPixels = cellRect;
				layouter.UpdateLayout();
			}
		}
	}
}
