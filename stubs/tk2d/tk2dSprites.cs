// Stand-in for tk2d (2D Toolkit) sprites and text meshes. Nothing is drawn: a sprite knows its
// sprite name and colour, a text mesh its text, colour and scale; a mesh renderer on the object says
// whether it is shown.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

/// <summary>
/// What tk2d's sprites and text meshes share here (not a tk2d class): colour, scale, whether they are
/// shown, and their place in a layout cell.
/// </summary>
public abstract class tk2dDrawn : MonoBehaviour, ILayoutCellHandler, ITweenColor
{
    [SerializeField] Color drawnColor = Color.white;
    [SerializeField] Vector3 drawnScale = Vector3.one;

    public Color color
    {
        get { return drawnColor; }
        set { drawnColor = value; }
    }

    /// <summary>The game's tween colour hook (the studio's tk2d sprites and text meshes take colour tweens).</summary>
    public Color Color
    {
        get { return drawnColor; }
        set { drawnColor = value; }
    }

    public Vector3 scale
    {
        get { return drawnScale; }
        set { drawnScale = value; }
    }

    public Transform CachedTransform => transform;

    /// <summary>Shown when its object is active, its renderer (if any) on and its colour not fully clear.</summary>
    public bool IsVisible
    {
        get
        {
            var meshRenderer = GetComponent<Renderer>();
            return isActiveAndEnabled && (meshRenderer == null || meshRenderer.enabled) && drawnColor.a > 0f;
        }
    }

    public virtual void RepositionForCell(LayoutCellInfo info)
    {
        transform.localPosition = CellPosition.For(info, transform.localPosition);
    }
}

public class tk2dBaseSprite : tk2dDrawn
{
    [SerializeField] string spriteName = "";
    Renderer cachedRenderer;

    public tk2dSpriteDefinition CurrentSprite => string.IsNullOrEmpty(spriteName) ? null : new tk2dSpriteDefinition { name = spriteName };

    public Renderer CachedRenderer => cachedRenderer != null ? cachedRenderer
        : (cachedRenderer = GetComponent<Renderer>() ?? gameObject.AddComponent<MeshRenderer>());

    public void SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName ?? "";
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] Vector2 size = new Vector2(100, 100);

    public Vector2 dimensions
    {
        get { return size; }
        set { size = value; }
    }
}

public class tk2dTextMesh : tk2dDrawn
{
    const float CharacterWidth = 20f, LineHeight = 30f;

    [SerializeField] string textValue = "";

    public string text
    {
        get { return textValue; }
        set { textValue = value ?? ""; }
    }

    /// <summary>The size the text would take: a fixed width per character and height per line, times the scale.</summary>
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        var lines = (str ?? "").Split('\n');
        float longest = 0;
        foreach (var line in lines)
            longest = Mathf.Max(longest, line.Length);
        return new Bounds(Vector3.zero, new Vector3(longest * CharacterWidth * scale.x, lines.Length * LineHeight * scale.y, 0));
    }
}

/// <summary>Where a sprite or text sits in a layout cell: at the edge or centre its anchor names.</summary>
static class CellPosition
{
    public static Vector3 For(LayoutCellInfo info, Vector3 position)
    {
        switch (info.anchor)
        {
            case AnchorType.Center:
                return new Vector3(0, 0, position.z);
            case AnchorType.Left:
                return new Vector3(-info.cellRect.width * 0.5f, position.y, position.z);
            case AnchorType.Right:
                return new Vector3(info.cellRect.width * 0.5f, position.y, position.z);
            case AnchorType.Bottom:
                return new Vector3(position.x, -info.cellRect.height * 0.5f, position.z);
            case AnchorType.Top:
                return new Vector3(position.x, info.cellRect.height * 0.5f, position.z);
            default:
                return position;
        }
    }
}
