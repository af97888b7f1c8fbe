/*
 * Scales a mesh in Awake for retina and GUI scale. On layout, it places the mesh at the center or
 * at an edge of its cell according to the cell's anchor.
 */
using UnityEngine;

public class GUIMesh : MonoBehaviour, ILayoutCellHandler
{
    private Transform cachedTransform;
    private Transform CachedTransform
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

    void Awake()
    {
        // x and y are scaled by 2 on retina or 1 otherwise, divided by GUIScale, and z is left as
        // is.
        float scaleMultiplier = (tk2dSystem.IsRetina ? 2 : 1) / GUIManager.GUIScale;
        CachedTransform.localScale = new Vector3(CachedTransform.localScale.x * scaleMultiplier, CachedTransform.localScale.y * scaleMultiplier, CachedTransform.localScale.z);
    }

    public virtual void RepositionForCell(LayoutCellInfo info)
    {
        // Center zeroes both x and y. Left and Right set only x, and Bottom and Top set only y, so
        // the other axis keeps its earlier value.
        if (info.anchor == AnchorType.Center)
        {
            CachedTransform.localPosition = new Vector3(0, CachedTransform.localPosition.y, CachedTransform.localPosition.z);
        }
        else if (info.anchor == AnchorType.Left)
        {
            // The left edge is half the cell width from its center, e.g. width 200 gives x = -100.
            CachedTransform.localPosition = new Vector3(-info.cellRect.width * 0.5f, CachedTransform.localPosition.y, CachedTransform.localPosition.z);
        }
        else if (info.anchor == AnchorType.Right)
        {
            CachedTransform.localPosition = new Vector3(info.cellRect.width * 0.5f, transform.localPosition.y, CachedTransform.localPosition.z);
        }

        //Vertical
        if (info.anchor == AnchorType.Center)
        {
            CachedTransform.localPosition = new Vector3(CachedTransform.localPosition.x, 0, CachedTransform.localPosition.z);
        }
        else if (info.anchor == AnchorType.Bottom)
        {
            // The bottom edge is half the cell height below center, e.g. height 80 gives y = -40.
            CachedTransform.localPosition = new Vector3(CachedTransform.localPosition.x, -info.cellRect.height * 0.5f, CachedTransform.localPosition.z);
        }
        else if (info.anchor == AnchorType.Top)
        {
            CachedTransform.localPosition = new Vector3(CachedTransform.localPosition.x, info.cellRect.height * 0.5f, CachedTransform.localPosition.z);
        }
    }
}
