/*
 * Shows either a price string or a loading animation in the same spot. A non-empty price shows the
 * text, and a null or empty one shows the animation. On layout, the text is repositioned for the
 * cell and the animation is scaled to fit it and centered.
 */
using System.Text;
using UnityEngine;

public class GUILabelPrice : MonoBehaviour, ILayoutCellHandler
{
    private const int REF_DIMENSION_LOADING = 100;

    [SerializeField] protected tk2dTextMesh priceLabel = null;
    [SerializeField] protected Spine.Unity.SkeletonAnimation priceAnimation = null;

    private int DimensionLoading
    {
        // Reference size the animation is scaled against: 100 units, or 200 on retina.
        get { return REF_DIMENSION_LOADING * (tk2dSystem.IsRetina ? 2 : 1); }
    }


    public virtual void SetPrice(string newPrice, string prefix = null, string postfix = null)
    {
        // A null or empty price hides the label and shows the animation, and prefix and postfix
        // are then ignored.
        if (!string.IsNullOrEmpty(newPrice))
        {
            priceLabel.gameObject.SetActive(true);
            priceAnimation.gameObject.SetActive(false);

            StringBuilder priceBuilder = new StringBuilder();

            // Empty affixes are skipped, e.g. prefix "x", price "5" and no postfix give "x5".
            if(!string.IsNullOrEmpty(prefix))
                priceBuilder.Append(prefix);
            priceBuilder.Append(newPrice);
            if(!string.IsNullOrEmpty(postfix))
                priceBuilder.Append(postfix);

            priceLabel.text = priceBuilder.ToString();
        }
        else
        {
            priceLabel.gameObject.SetActive(false);
            priceAnimation.gameObject.SetActive(true);
        }
    }

    public virtual void RepositionForCell(LayoutCellInfo info)
    {
        priceLabel.RepositionForCell(info);
        RepositionAnimation(info);
    }

    protected void RepositionAnimation(LayoutCellInfo info)
    {
        if (priceAnimation != null)
        {
            Vector3 oldScale = priceAnimation.transform.localScale;
            // The smaller ratio keeps the animation inside the cell with its aspect kept, e.g. a
            // 150×300 cell against 100 gives min(1.5, 3) = 1.5.
            float newScalePower = Mathf.Min(info.cellRect.width / DimensionLoading, info.cellRect.height / DimensionLoading);

            Vector3 newScale = new Vector3(newScalePower, newScalePower, oldScale.z);
            priceAnimation.transform.localScale = newScale;
            // Centered in the cell, with depth kept.
            priceAnimation.transform.localPosition = new Vector3(0, 0, priceAnimation.transform.localPosition.z);
        }
    }
}
