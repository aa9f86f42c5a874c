using System.Collections.Generic;
using UnityEngine;

public static class Helper
{
    /// <summary>Up to count different items of the list, in random order.</summary>
    public static List<T> RandomFromList<T>(List<T> list, int count)
    {
        return RandomFromList(list, count, new System.Random(Random.Range(int.MinValue, int.MaxValue)));
    }

    /// <summary>Up to count different items of the list, in an order drawn from the given generator.</summary>
    public static List<T> RandomFromList<T>(List<T> list, int count, System.Random random)
    {
        List<T> pool = new List<T>(list);
        List<T> result = new List<T>();
        while (result.Count < count && pool.Count > 0)
        {
            int index = random.Next(pool.Count);
            result.Add(pool[index]);
            pool.RemoveAt(index);
        }
        return result;
    }

    public static float RandomRange(float min, float max)
    {
        return Random.Range(min, max);
    }

    /// <summary>The unit direction at the given angle in degrees, counted from the x axis.</summary>
    public static Vector2 DirFromAngle(float angle)
    {
        double rad = angle * System.Math.PI / 180.0;
        return new Vector2((float)System.Math.Cos(rad), (float)System.Math.Sin(rad));
    }
}
