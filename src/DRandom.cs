// A uniform double in [min, max].
public static class DRandom
{
    public static double Range(double min, double max)
    {
        return min + (max - min) * UnityEngine.Random.Range(0f, 1f);
    }
}
