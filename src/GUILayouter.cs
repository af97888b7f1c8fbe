using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its cells out in a row (left to right) or a column (top down) inside the rectangle it
/// occupies, on start and whenever asked; a layouter meant for one screen orientation only does
/// nothing in the other.
/// </summary>
public class GUILayouter : MonoBehaviour
{
	[SerializeField] private GUILayouterType layouterType;
	[SerializeField] private GUILayouterRotationType rotationType;
	[SerializeField] private Rect occupiedPixels;
	[SerializeField] private List<GUILayoutCell> cells = new List<GUILayoutCell>();

	public Rect OccupiedPixels
	{
		get { return occupiedPixels; }
		set { occupiedPixels = value; }
	}

	private void Start()
	{
		UpdateLayout();
	}

	public void UpdateLayout()
	{
		bool isPortrait = Screen.height >= Screen.width;
		if ((rotationType == GUILayouterRotationType.Portrait && !isPortrait) ||
			(rotationType == GUILayouterRotationType.Landscape && isPortrait))
		{
			return;
		}

		bool isHorizontal = layouterType == GUILayouterType.Horizontal;
		float length = isHorizontal ? occupiedPixels.width : occupiedPixels.height;
		float taken = 0f;
		int flexibleCount = 0;
		for (int i = 0; i < cells.Count; i++)
		{
			if (cells[i].CellType == GUILayoutCellType.Flexible)
			{
				flexibleCount++;
			}
			else
			{
				taken += RequestedSize(cells[i], length);
			}
		}
		float flexibleSize = flexibleCount > 0 ? Mathf.Max(0f, length - taken) / flexibleCount : 0f;

		float position = isHorizontal ? occupiedPixels.xMin : occupiedPixels.yMax;
		for (int i = 0; i < cells.Count; i++)
		{
			GUILayoutCell cell = cells[i];
			float size = cell.CellType == GUILayoutCellType.Flexible ? flexibleSize : RequestedSize(cell, length);
			if (isHorizontal)
			{
				cell.Place(new Rect(position, occupiedPixels.yMin, size, occupiedPixels.height), size);
				position += size;
			}
			else
			{
				position -= size;
				cell.Place(new Rect(occupiedPixels.xMin, position, occupiedPixels.width, size), size);
			}
		}
	}

	private static float RequestedSize(GUILayoutCell cell, float length)
	{
		return cell.CellType == GUILayoutCellType.RelativeFixedSize ? cell.FixedSizeValue * length : cell.FixedSizeValue;
	}
}
