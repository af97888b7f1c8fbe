/// <summary>
/// Where a layout cell's content sits inside the cell.
/// </summary>
public enum AnchorType
{
    Center,
    Left,
    Right,
    Top,
    Bottom
}
