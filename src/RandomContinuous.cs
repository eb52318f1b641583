/*
 * Deterministic random helpers: each call saves Unity's global Random.state, reseeds it with a
 * base seed plus an offset, draws one value and then restores the saved state. As a result, the
 * same seed and offset always give the same result, and other code using Random is not disturbed.
 * The Feature methods use the seed stored by Init, while the Seed methods take the seed as an
 * argument.
 */
using UnityEngine;

public static class RandomContinuous
{
    /* first we need to set a seed */

    static int randomSeed;

    /// <summary>
    /// Stores the base seed shared by both Feature methods; calls made before Init use the static
    /// default.
    /// </summary>
    public static void Init(int seed)
    {
        randomSeed = seed;
    }


    /* then one for features */

    public static int NextFeatureRangeInt(int tries, int min, int max)
    {
        Random.State originalState = Random.state;
        Random.InitState(randomSeed+tries);
        // The int overload of Random.Range excludes max, so max+1 makes the result inclusive: min
        // 1 and max 6 call Range(1,7) and return 1 to 6. The float versions need no adjustment
        // because that overload already includes max.
        int randomNumber = Random.Range(min,max+1);
        // Restoring the saved state keeps unrelated Random calls from continuing the sequence
        // started by this reseed.
        Random.state = originalState;
        return randomNumber;
    }

    public static float NextFeatureRange(int tries, float min, float max)
    {
        Random.State originalState = Random.state;
        Random.InitState(randomSeed+tries);
        float randomNumber = Random.Range(min,max);
        Random.state = originalState;
        return randomNumber;
    }

    /* then one that creates a seed from an id number, craziness that happens */

    public static int SeedInt(int seed, int step, int min, int max){
        Random.State originalState = Random.state;
        Random.InitState(seed + step);
        int randomNumber = Random.Range(min,max+1);
        Random.state = originalState;
        return randomNumber;
    }

    public static float SeedFloat(int seed, int step, float min, float max){
        Random.State originalState = Random.state;
        Random.InitState(seed + step);
        float randomNumber = Random.Range(min,max);
        Random.state = originalState;
        return randomNumber;
    }
}
