/// <summary>
/// Stops an effect and gives it back to the pool it came from.
/// </summary>
public static class ParticleSystemPoolHelper
{
    public static void ReturnToPool(ParticleSystemHandler handler)
    {
        handler.Stop();
        ObjectPoolHelper.ReturnToPool(handler.gameObject);
    }
}
