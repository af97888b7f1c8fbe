using UnityEngine;

/// <summary>
/// What a layout cell tells its content: the cell's rectangle (centred on the cell) and the anchor
/// the content keeps to.
/// </summary>
public struct LayoutCellInfo
{
    public Rect cellRect;

    public AnchorType anchor;

    public LayoutCellInfo(Rect cellRect, AnchorType anchor)
    {
        this.cellRect = cellRect;
        this.anchor = anchor;
    }
}
