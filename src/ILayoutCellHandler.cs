/// <summary>
/// Implementers reposition themselves from the LayoutCellInfo they are given.
/// </summary>
public interface ILayoutCellHandler
{
	void RepositionForCell(LayoutCellInfo info);
}
