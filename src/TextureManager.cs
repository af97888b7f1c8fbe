/// <summary>
/// The texture loading service's types. ITextureLoader returns its TextureInfo; nothing in the game
/// loads textures through it, so the info carries nothing yet.
/// </summary>
public class TextureManager
{
    public class TextureInfo
    {
    }
}
