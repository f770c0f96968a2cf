/*
 * Adds a list equality check that compares elements pairwise in order, using each type's default
 * equality.
 */
using System.Collections.Generic;

public static class MyExtention
{
    /// <summary>
    /// 要素数と各要素が同じならtrue
    /// </summary>
    public static bool ListEqual<T>(this List<T> a, List<T> b)
    {
        // Different lengths return false before any element is compared; [a,b] against [b,a] is
        // also false, because order counts.
        if (a.Count != b.Count)
        {
            return false;
        }
        for (int i = 0; i < a.Count; i++)
        {
            if (!EqualityComparer<T>.Default.Equals(a[i], b[i]))
            {
                return false;
            }
        }
        return true;
    }
}
